/*
 * ShortcutBase is the shared base of the shortcut kinds. It holds the context, id, key, resource
 * ids and ticket, and supplies defaults that subclasses override: valid, not mutable, driver
 * source and no help text. Selecting a shortcut pushes its ticket into the print queue's user
 * ticket; unselecting does nothing by default.
 */
namespace Vallania
{
    using System;
    using System.Xml.Linq;

    public abstract class ShortcutBase : ObservableDisposableObject, IShortcut
    {
        public IContext Context
        {
            get { return m_context; }
        }
        protected IContext m_context;
        
        public abstract string DisplayName
        {
            get;
        }

        public virtual string HelpText
        {
            get { return null; }
        }

        public Guid Id
        {
            get { return m_guid; }
        }

        public virtual bool IsValid
        {
            get { return true; }
        }

        public virtual bool IsMutable
        {
            get { return false; }
        }

        public virtual string Key
        {
            get { return m_key; }
            // Setter is protected; Shortcut uses the key to name its stored ticket stream.
            protected set { m_key = value; }
        }
        protected string m_key;

        public virtual string NameResourceID
        {
            get { return m_nameResourceID; }
            set { m_nameResourceID = value; }
        }
        protected string m_nameResourceID;

        public virtual string ResourcePath
        {
            get { return m_resourcePath; }
        }
        protected string m_resourcePath;

        public virtual PropertyBagType Source
        {
            get { return PropertyBagType.Driver; }
        }

        public virtual XElement Ticket
        {
            get { return m_ticket; }
        }
        /// <summary>
        /// Protected so subclasses can set or clear it; Ticket is virtual so a subclass can load it
        /// lazily.
        /// </summary>
        protected XElement m_ticket;

        public ShortcutBase (IContext context, Guid guid, string key, string resourcePath = null, string nameResourceID = null)
        {
            m_context = context;
            m_guid = guid;
            m_key = key;
            m_nameResourceID = nameResourceID;
            m_resourcePath = resourcePath;
        }

        protected Guid m_guid;
        
        public virtual void OnSelect ()
        {
            // A shortcut without a ticket leaves the current user ticket untouched when selected.
            if (Ticket != null)
            {
                m_context.PrintQueueData.UpdateUserTicket(Ticket);
            }
        }

        public override string ToString()
        {
            // String formatting of a shortcut therefore shows its display name.
            return DisplayName;
        }

        public virtual void OnUnselect ()
        {
        }

        protected override void DisposeResources (bool disposing)
        {
        }
    }
}
