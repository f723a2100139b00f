using System.Collections.Generic;
using System.Xml.Serialization;

namespace Vallania.DeviceConfig
{
    /// <summary>
    /// Dependencies Schema
    /// </summary>
    [XmlRoot("Dependencies")]
    public class Dependencies
    {
        private List<Dependency> m_items;

        /// <summary>
        /// This list defines all validations required to be valid for a specific
        /// feature to be available
        /// </summary>
        [XmlElement("Dependency")]
        public List<Dependency> Items
        {
            get { return m_items ?? (m_items = new List<Dependency>()); }
            set { m_items = value; }
        }

        /// <summary>
        /// This method takes in a dependencies object and compares it with the current state of
        /// the config.
        /// </summary>
        /// <returns>True if valid; false if not.</returns>
        public static bool AreValid(IContext context, Dependencies deps)
        {
            bool isValid = true;
            foreach (Dependency dep in deps.Items)
            {
                if ( ! (isValid = Dependency.IsValid(context, dep)))
                    break;
            }

            return isValid;
        }
    }
}
