/*
 * XML-serializable records naming two feature/option pairs, each field read from an attribute, and
 * a root collection holding them as repeated InvalidCombo elements.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Vallania.Conflicts
{
    [XmlRoot("InvalidCombo")]
    public class InvalidCombo
    {
        [XmlAttribute("FeatureOne")]
        public string FeatureOne { get; set; }

        [XmlAttribute("FeatureTwo")]
        public string FeatureTwo { get; set; }

        [XmlAttribute("OptionOne")]
        public string OptionOne { get; set; }

        [XmlAttribute("OptionTwo")]
        public string OptionTwo { get; set; }
    }

    [XmlRoot("InvalidCombos")]
    public class InvalidComboCollection
    {
        private List<InvalidCombo> m_coll  =null;
        [XmlElement("InvalidCombo")]
        public List<InvalidCombo> InvalidCombos
        {
            // Created empty on first read, so a document with no InvalidCombo elements still
            // yields an empty list.
            get{return m_coll ?? (m_coll  = new List<InvalidCombo>());}
            set { m_coll = value; }
        }
    }
}
