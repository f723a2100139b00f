namespace Vallania.DriverProperties
{
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    /// <summary>
    /// Driver property that contains information from driver for about dialog.
    /// </summary>
    [XmlTypeAttribute(AnonymousType = true)]
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class AboutStatements
    {
        #region Variables and Properties

        /// <summary>
        /// The DriverProperty key name for the <see cref="AboutStatements"/>.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification="This is not meant to be visible")]
        public static string PROPERTYNAME = "AboutStatements";

        /// <summary>
        /// The DriverProperty instance.
        /// </summary>
        private static AboutStatements DRIVERINSTANCE = null;

        private List<AboutInfo> m_aboutInfos = null;

        /// <summary>
        /// Gets or sets the about infos.
        /// </summary>
        /// <value>
        /// The about infos.
        /// </value>
        [XmlArrayItemAttribute(IsNullable = false)]
        public List<AboutInfo> AboutInfos
        {
            get
            {
                return this.m_aboutInfos ?? (this.m_aboutInfos = new List<AboutInfo>());
            }
            set
            {
                this.m_aboutInfos = value;
            }
        }

        private string m_version;
        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [XmlAttribute]
        public string version
        {
            get { return this.m_version; }
            set { this.m_version = value; }
        }

        #endregion

        #region Public

        /// <summary>
        /// Fetches the <see cref="AboutStatements" /> from the context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns>The instance of <see cref="AboutStatements"/></returns>
        public static AboutStatements Fetch(IContext context)
        {
            if (DRIVERINSTANCE == null)
            {
                // Fetch from driver property bag  
                if ((DRIVERINSTANCE = DriverProperties.Fetch<AboutStatements>(context, AboutStatements.PROPERTYNAME)) == null)
                {
                    // if no options were sent down from driver, do nothing.
                    DRIVERINSTANCE = new AboutStatements();
                }
            }

            return DRIVERINSTANCE;
        }

        #endregion
    }

    public class AboutInfo
    {
        /// <summary>
        /// Gets or sets the image resource ID.
        /// </summary>
        /// <value>
        /// The image resource ID.
        /// </value>
        [XmlAttribute]
        public string ImageResourceID
        {
            get { return this.m_imageResourceID; }
            set { this.m_imageResourceID = value; }
        }
        private string m_imageResourceID;

        /// <summary>
        /// Gets or sets the string resource ID.
        /// </summary>
        /// <value>
        /// The string resource ID.
        /// </value>
        [XmlAttribute]
        public string StringResourceID
        {
            get { return this.m_stringResourceID; }
            set { this.m_stringResourceID = value; }
        }
        private string m_stringResourceID;

        /// <summary>
        /// Gets or sets the default.
        /// </summary>
        /// <value>
        /// The default.
        /// </value>
        [XmlAttribute]
        public string Default
        {
            get { return this.m_default; }
            set { this.m_default = value; }
        }
        private string m_default;

        public override string ToString()
        {
            return this.Default;
        }
    }
}
