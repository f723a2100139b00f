using System.Xml.Serialization;

namespace Vallania.DriverProperties
{
    /// <summary>
    /// Model UserInterfaceproperty required both from driver and extension.
    /// </summary>
    public class ViewModel
    {
        private ElementHint m_hint;

        public ViewModel()
        { }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [XmlAttribute]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the type of UI element in the model
        /// </summary>
        /// <value>
        /// The hint.
        /// </value>
        [XmlAttribute]
        public ElementHint Hint
        {
            get { return this.m_hint; }
            set { this.m_hint = value; this.IsHintSpecified = true; }
        }

        [XmlIgnore]
        public bool IsHintSpecified { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the name should NOT be prepended with . Feature: for example.
        /// </summary>
        /// <value>
        ///   <c>true</c> if OEM; otherwise, <c>false</c>.
        /// </value>
        [XmlAttribute]
        public bool IsOEM { get; set; }

        [XmlIgnore]
        public bool IsOEMSpecified { get; set; }

        /// <summary>
        /// Gets or sets the UI element parent.
        /// If a parent does not exist the value shall be &quot;.&quot;.
        /// </summary>
        /// <value>
        /// The parent.
        /// </value>
        [XmlAttribute]
        public string Parent { get; set; }
    }
}
