using System.Xml.Linq;


namespace Vallania.PrintSchema.Models
{
    /// <summary>
    /// Serves as a base class for FeatureModel and OptionModel - as abstractly they have somewhat
    /// redundant behavior as well as information.
    /// </summary>
    public abstract class CapsTicketModel : CapsModel, ICapsTicketModel
    {
        /// <summary>
        /// This stays null until Initialize or a derived setter assigns it, and a null ptElement
        /// also leaves it null.
        /// </summary>
        private XElement m_ticket;

        /// <summary>
        /// Gets the derived type of Parent, typed as a ICapsTicketModel.  This is quite handy for derivatives
        /// since casting of Parent may not necessarily know what to cast to, and duplicating a new property
        /// for each derived type would be redundant.  Casting of Parent is not even safe considering the
        /// gamut of implementations, so we cannot duplicate a new Parent property in derivatives.
        /// </summary>
        ICapsTicketModel ICapsTicketModel.Parent { get { return Parent as ICapsTicketModel; } }

        /// <summary>
        /// Gets the associated container of an optional user print ticket (to be populated by the client),
        /// of individual features and/or options of the device capabilities in this model instance.  That
        /// is, how the device capabilities part of the print schema is converted into the device properties that
        /// should have been selected by the user (e.g. psk:PageOrientation -> ser9:PageOrientation).
        /// </summary>
        public XElement UserTicket
        {
            get { return m_ticket; }
            protected set { m_ticket = value; }
        }

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public void Initialize(XElement capsElement, XElement ptElement, ICapsTicketModel parent)
        {
            // The context is passed as null.
            Initialize(capsElement, ptElement, parent, null);
        }

        /// <summary>
        /// Initializes the instance.
        /// </summary>
        public void Initialize(XElement capsElement, XElement ptElement, ICapsTicketModel parent, IContext context)
        {
            // The ticket is stored before base initialization so UserTicket is already set while
            // base.Initialize runs.
            m_ticket = ptElement;
            base.Initialize(capsElement, parent, context);
        }

        /// <summary>
        /// Adds the underlying element to the user print ticket (to be populated by the client) as well as that of
        /// the parent feature respectively.
        /// </summary>
        public abstract void AddToTicket();

        /// <summary>
        /// Gets whether or not this model instance is at the root of the print ticket.  This is the case for instances
        /// without a parent as well as for those whose name contains a period (e.g. lorriria:NUp.RepeatMode).
        /// </summary>
        public virtual bool IsAtRoot
        {
            get
            {
                // Name is read once so the null check and Contains test the same value.
                var name = Name;
                // A dotted name puts the instance at the root even when it has a parent, e.g.
                // lorriria:NUp.RepeatMode. An undotted or null name is at the root only when
                // Parent is null.
                return (name != null && name.Contains(".")) || Parent == null;
            }
        }

        /// <summary>
        /// Removes the underlying element to the user print ticket (to be populated by the client) as well as that of
        /// the parent feature respectively.
        /// </summary>
        public abstract void RemoveFromTicket();
    }
}
