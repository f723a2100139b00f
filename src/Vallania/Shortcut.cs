/*
 * Shortcut represents a named print ticket tied to one property-bag source, with
 * device-configuration dependencies that decide whether it is valid. The StoredShortcut
 * constructor chains into the main constructor, then evaluates the dependencies and keeps the
 * failing ones for the help text. The main constructor takes the display name from string
 * resources when a resource id is given. It also writes any ticket it holds to its source's bag
 * straight away. Reading is lazy: Ticket calls Load only while no ticket is in memory, and Load
 * reads the same per-key stream that Store writes.
 */
namespace Vallania
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Linq;
	using Vallania.DeviceConfig;
	using Vallania.PrintConfig.Types;

    public class Shortcut : ShortcutBase
    {
        /// <summary>
        /// Resource id of the format string used by HelpText; the joined list of failing
        /// dependencies is passed to it as argument {0}.
        /// </summary>
        public static string INVALID_DEPS_ID = "ShortcutFormattedInvalidDepsMessage";
		
        private string m_name;
		/// <summary>
		/// Starts true, so a shortcut with no dependencies, or one built without a context, counts
		/// as valid.
		/// </summary>
		private bool m_depsAreSatisfied = true;
        private bool m_readonly;
        private string m_helpText;
        /// <summary>
        /// Filled only by the StoredShortcut constructor when the dependency check fails; it stays
        /// null otherwise.
        /// </summary>
        private List<Dependency> m_invalidDependencies;
        private Dependencies m_dependencies;
        private PropertyBagType m_source;

		public virtual bool AreDependenciesSatisfied
		{
			get { return m_depsAreSatisfied; }
			set 
			{
				// IsValid and HelpText are both derived from this flag, so they are notified with
				// it; nothing is raised when the value does not change.
				if (value != m_depsAreSatisfied)
				{
					m_depsAreSatisfied = value;
					OnPropertyChanged("AreDependenciesSatisfied");
					OnPropertyChanged("IsValid");
					OnPropertyChanged("HelpText");
				}
			}
		}

        public Dependencies Dependencies
        {
            get { return m_dependencies; }
        }

        public override string DisplayName
        {
            get { return m_name; }
        }

        public override string HelpText
        {
            get
            {
				// The message is built once and cached in m_helpText; while the resource lookup
				// fails or yields an empty string it stays null and is tried again on the next
				// read.
				if (m_helpText == null && !AreDependenciesSatisfied && m_invalidDependencies != null)
				{
					// Each failing dependency becomes Name.Comparator.Value, joined with "; ",
					// e.g. Name X, Comparator C, Value 1 gives "X.C.1".
					var invalid = m_invalidDependencies.Select(v => (v.Name + "." + v.Comparator + "." + v.Value)).Aggregate((working, next) => (working + "; " + next));
					string baseText = null;
					
					if (Context.StringResources.GetStringResource(INVALID_DEPS_ID, out baseText) && !String.IsNullOrEmpty(baseText))
					{
						m_helpText = String.Format(baseText, invalid);
					}
				}
				
                return m_helpText;
            }
        }

        public override bool IsMutable
        {
            // Only shortcuts from the user bag that are not flagged read-only can be replaced or
            // removed through Shortcuts.
            get { return (!m_readonly && Source == PropertyBagType.User); }
        }

		public override bool IsValid
        {
			get { return AreDependenciesSatisfied; }
        }

        public override PropertyBagType Source
        {
            get { return m_source; }
        }

        public override XElement Ticket
        {
            get
            {
                // A shortcut rebuilt from stored metadata has no ticket until this first read.
                if (m_ticket == null)
                {
                    Load();
                }

                return base.Ticket;
            }
        }

        /// <summary>
        /// Passes a null ticket, so the main constructor's Store call writes nothing and the ticket
        /// is loaded later on demand.
        /// </summary>
        public Shortcut (IContext context, PropertyBagType source, StoredShortcut stored) : this(context, stored.Name, stored.Id, source, null, stored.Key, stored.ReadOnly, stored.ResourcePath, stored.NameResourceID)
        {
            m_dependencies = stored.Dependencies;
            if (context != null && stored.Dependencies != null)
            {
                // The assignment inside the condition records the overall result; the individual
                // failing dependencies are collected only when it is false.
                if ((m_depsAreSatisfied = Dependencies.AreValid(context, stored.Dependencies)) == false)
                {
                    m_invalidDependencies = stored.Dependencies.Items.Where(v => (Dependency.IsValid(context, v) == false)).ToList();
                }
            }
        }

        public Shortcut (IContext context, string name, Guid guid, PropertyBagType source, XElement ticket, string key, bool rdonly = false, string resourcePath = null, string nameResourceID = null) : base(context, guid, key, resourcePath, nameResourceID)
        {
            string nm = null;
            // A localized name replaces the passed name only when a resource id is given and the
            // lookup returns non-null; the async lookup is waited on synchronously.
            if (context != null && context.StringResources != null && !string.IsNullOrEmpty(nameResourceID))
            {
                nm = context.StringResources.GetStringResourceAsync(nameResourceID).Result;
            }

            m_name = nm ?? name;
            m_ticket = ticket;
            m_readonly = rdonly;
            // The source is assigned before Store so the write targets the right bag; with a
            // ticket this persists it at once, as for each shortcut created by Shortcuts.Add.
            Store(m_source = source);
        }

        public void RemoveStorage ()
        {
        }

        public void Store ()
        {
            Store(Source);
        }

        /// <summary>
        /// Writes the ticket XML to the stream "Shortcut.&lt;Key&gt;" of the given bag, or to a
        /// stream from the context when that bag is missing; it does nothing without a ticket.
        /// </summary>
        protected void Store (PropertyBagType source)
        {
            if (m_ticket != null)
            {
                IPrinterPropertyBag ppb = m_context.PrintQueueData.GetPropertyBag(source);
                if (ppb != null)
                {
                    using (Stream stream = ppb.GetWriteStream("Shortcut." + Key))
                    {
                        XmlWriter xmlWriter = XmlWriter.Create(stream);
                        m_ticket.WriteTo(xmlWriter);
                        xmlWriter.Flush();
                    }
                }
                else
                {
                    using (Stream stream = m_context.GetStream(@"c:\temp\shortcut." + Key + ".xml"))
                    {
                        if (stream != null)
                        {
                            XmlWriter xmlWriter = XmlWriter.Create(stream);
                            m_ticket.WriteTo(xmlWriter);
                            xmlWriter.Flush();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors Store by reading the same stream name, so a ticket written under a key is found
        /// again under that key; it does nothing when a ticket is already held.
        /// </summary>
        protected void Load ()
        {
            if (m_ticket == null)
            {
                IPrinterPropertyBag ppb = m_context.PrintQueueData.GetPropertyBag(Source);
                if (ppb != null)
                {
                    using (Stream stream = ppb.GetReadStream("Shortcut." + Key))
                    {
                        m_ticket = XElement.Load(stream);
                    }
                }
                else
                {
                    using (Stream stream = m_context.GetStream(@"c:\temp\shortcut." + Key + ".xml"))
                    {
                        if (stream != null)
                        {
                            m_ticket = XElement.Load(stream);
                        }
                    }
                }
            }
        }
    }
}
