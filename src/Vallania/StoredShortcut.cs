/*
 * StoredShortcut is the XML record of one shortcut's metadata, without its ticket; StoredShortcuts
 * holds the list of records plus count and name-length limits. Load deserializes a stream and
 * appends a Shortcut for each record to the caller's list. Store turns shortcuts back into records
 * and writes them. Each Shortcut keeps its ticket separately under its key.
 */
namespace Vallania
{
    using System;
	using System.IO;
	using System.Collections.Generic;
    using System.Xml.Serialization;
	using Vallania.DeviceConfig;
    using Vallania.PrinterExtension.Serialization;

    [XmlType("Shortcut")]
    public class StoredShortcut
    {
        /// <summary>
        /// Fixed id Shortcuts.Initialize uses to find the factory default among loaded shortcuts.
        /// </summary>
        public static readonly Guid FactoryDefaultID = new Guid("E5E3DAB6-0020-4573-AABB-E322A908EDB8");
        public static readonly string FactoryDefaultKey = "FactoryDefault";
        public static readonly string FactoryDefaultNameResourceID = "ShortcutItemFactoryDefaults";

        [XmlElement("Dependencies")]
        public Dependencies Dependencies
        {
            get;
            set;
        }

        [XmlAttribute("id")]
        public Guid Id
        {
            get;
            set;
        }

        [XmlAttribute("name")]
        public string Name
        {
            get;
            set;
        }

        [XmlAttribute("nameresourceid")]
        public string NameResourceID
        {
            get;
            set;
        }

        [XmlAttribute("readonly")]
        public bool ReadOnly
        {
            get;
            set;
        }

        [XmlAttribute("key")]
        public string Key
        {
            get;
            set;
        }

        [XmlAttribute("resourcepath")]
        public string ResourcePath
        {
            get;
            set;
        }

        /// <summary>
        /// XmlSerializer needs a parameterless constructor.
        /// </summary>
        public StoredShortcut ()
        {
            
        }

        public StoredShortcut (string name, Guid id, bool rdo, string key, string nameResourceId = null, string resourcePath = null, Dependencies devCfgDependencies = null)
        {
            Name = name;
            Id = id;
            ReadOnly = rdo;
            Key = key;
            NameResourceID = nameResourceId;
            ResourcePath = resourcePath;
            Dependencies = devCfgDependencies;
        }
    }

    [XmlType("Shortcuts")]
    public class StoredShortcuts
    {           
        /// <summary>
        /// The constructor applies these, so they remain in effect when a document lacks the limit
        /// attributes.
        /// </summary>
        public static int DEFAULT_MAX_SC_COUNT = 30;
        public static int DEFAULT_MAX_SC_NM_LEN = 100;

        [XmlAttribute("maxshortcutcount")]
        public int MaxShortcutCount
        {
            get;
            set;
        }

        [XmlAttribute("maxshortcutnamelength")]
        public int MaxShortcutNameLength
        {
            get;
            set;
        }

        [XmlElement("Shortcut")]
        public List<StoredShortcut> List
        {
            // Created on first access, so callers never see null and XmlSerializer can add items
            // to it.
            get { return m_lst ?? (m_lst = new List<StoredShortcut>()); }
            set { m_lst = value; }
        }
        protected List<StoredShortcut> m_lst;

        public StoredShortcuts ()
        {
            MaxShortcutCount = DEFAULT_MAX_SC_COUNT;
            MaxShortcutNameLength = DEFAULT_MAX_SC_NM_LEN;
        }

        /// <summary>
        /// Each record becomes a Shortcut with the given source, which evaluates its dependencies
        /// in its constructor.
        /// </summary>
        public static StoredShortcuts Load (IContext context, IList<IShortcut> shortcuts, PropertyBagType source, Stream stream)
        {
            if (context == null)
            {
                throw new ArgumentNullException("Context must be valid");
            }

            if (shortcuts == null)
            {
                throw new ArgumentNullException("Must provide a valid collection to add shortcuts to");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("Cannot load from a null stream");
            }

            var ssc = XmlSerialization.Deserialize<StoredShortcuts>(stream, null);

            // The shortcut named "Booklet Printing" is left out only when this duplex feature has
            // a short-edge option that is not valid; a missing feature or option keeps it.
            var feat = context.PrintQueueData.Features["psk:JobDuplexAllDocumentsContiguously"];
            bool bookletShouldAppear = true;
            if (feat != null)
            {
                var opt = feat.Options["psk:TwoSidedShortEdge"];
                if (opt != null && !opt.IsValid)
                {
                    bookletShouldAppear = false;
                }
            }

            foreach (StoredShortcut s in ssc.List)
            {
                // Exact, case-sensitive match on the stored name; a record without a name
                // attribute makes this call throw.
                if (s.Name.Equals("Booklet Printing"))
                {
                    if (bookletShouldAppear)
                    {
                        shortcuts.Add(new Shortcut(context, source, s));
                    }
                }
                else
                {
                    shortcuts.Add(new Shortcut(context, source, s));
                }
            }

            // Returned so the caller can take the limits read from this stream.
            return ssc;
        }

        /// <summary>
        /// DisplayName becomes the name, so a localized name is saved as resolved text. ReadOnly is
        /// the inverse of IsMutable, and dependencies are kept only for Shortcut instances.
        /// </summary>
        public static void Store (IEnumerable<IShortcut> shortcuts, Stream stream)
        {
            if (shortcuts == null)
            {
                throw new ArgumentNullException("Shortcuts is null, must be a valid collection");
            }

            if (stream == null)
            {
                throw new ArgumentNullException("Must provide a valid stream for storing");
            }

            // A new instance, so the limits written are the defaults rather than any loaded
            // earlier.
            var ssc = new StoredShortcuts();
            foreach (var iter in shortcuts)
            {
                ssc.List.Add(new StoredShortcut(iter.DisplayName, iter.Id, !iter.IsMutable, iter.Key, iter.NameResourceID, iter.ResourcePath, (iter is Shortcut) ? ((Shortcut)iter).Dependencies : null));
            }

            XmlSerialization.SerializeToStream(ssc, stream, null, null);
            stream.Flush();
        }
    }
}
