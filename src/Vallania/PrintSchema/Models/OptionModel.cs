using System.Xml.Linq;

namespace Vallania.PrintSchema.Models
{
    /// <summary>
    /// Represents a psk:Option, which is an option for a psk:Feature model instance.
    /// </summary>
    public class OptionModel : CapsTicketModel, IOptionModel
    {
        private IStringIndexedList<IParameterModel> m_parameters;

        /// <summary>
        /// Gets the parameters in the current option element
        /// </summary>
        public IStringIndexedList<IParameterModel> Parameters
        {
            get
            {
                if (m_parameters == null)
                {
                    PopulateParameters();
                }
                return m_parameters;
            }
            protected set
            {
                m_parameters = value;
            }
        }

        /// <summary>
        /// Gets the parent feature of this OptionModel.
        /// </summary>
        public IFeatureModel Parent
        {
            get { return (IFeatureModel) base.Parent; }
        }

        /// <summary>
        /// Adds the this option's associated element in the user print ticket (to be populated by the client).
        /// </summary>
        public override void AddToTicket()
        {
            // Update the value if it already exists (as to not get copies) otherwise adds the element.
            var filteredElem = Caps.FilteredClone();
            XElement option;
            if ( ( option = Parent.GetUserTicketOption( true ) ) != null )
            {
                option.ReplaceWith( filteredElem );
            }
            else
            {
                Parent.UserTicket.Add( filteredElem );
            }
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="other">The option to compare to this instance.</param>
        /// <returns>true if <paramref name="other"/> is equal to this instance; otherwise, false.</returns>
        public virtual bool Equals(IOptionModel other)
        {
            var result = false;
            // Check whether the feature is being compared to itself.
            if (other != null)
            {
                result = this.QualifiedName == other.QualifiedName;
            }

            return result;
        }

        /// <summary>
        /// Removes the this option's associated element from the user print ticket,
        /// that is populated by the client.
        /// </summary>
        public override void RemoveFromTicket()
        {
        }

        /// <summary>
        /// Populates the associated Parameters.
        /// </summary>
        /// <remarks>
        /// Typically, the Parameters node has many parameter names, but a single value.
        /// Each parameter may have a (different) value as in the Digital document.
        /// </remarks>
        protected virtual void PopulateParameters()
        {
            Parameters = new NamedItemList<IParameterModel>();

            foreach ( var property in Caps.GetScoredProperties() )
            {
                foreach ( var parameter in property.Elements())
                {
                    if ( parameter.Name.LocalName == "ParameterRef" )
                    {
                        Parameters.Add(
                            Context.PrintQueueData.Parameters[ parameter.GetTranslatedQName() ].Model
                        );
                    }
                }
            }
        }
    }
}
