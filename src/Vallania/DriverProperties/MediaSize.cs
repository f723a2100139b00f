namespace Vallania.DriverProperties
{
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// for loading media size XML:
    /// <![CDATA[
    /// <MediaSize>
    ///	  <MediaSizeRecord ID =“1” PrintTicketOptionName=“A4” StringID="IDS_A4" />
    /// <MediaSize>
    /// ]]>
    /// </summary>
    [XmlRoot("MediaSize")]
    public class MediaSize
    {
        #region Static Methods

        /// <summary>
        /// The DriverProperty key name for the <see cref="MediaSize"/>.
        /// </summary>
        public static string PROPERTYNAME = "InstalledMediaSizes"; 

        /// <summary>
        /// The DriverProperty instance.
        /// </summary>
        static MediaSize DRIVERINSTANCE = null;
        
        /// <summary>
        /// Fetches the MediaSizes from Context.
        /// Inject this method in GetCurrentConfiguration method or anywhere where the context parameter is sent.  
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public static MediaSize Fetch(IContext context) 
        {
            if (DRIVERINSTANCE == null)
            {
                DRIVERINSTANCE = DriverProperties.Fetch<MediaSize>(context, MediaSize.PROPERTYNAME);
            }

            return DRIVERINSTANCE; 
        }
        #endregion

        /// <summary>
        /// Gets or sets the <c>MediaSizeRecord</c> list.
        /// </summary>
        /// <value>
        /// The records.
        /// </value>
        [XmlElement("MediaSizeRecord")]
        public List<MediaSizeRecord> Records { get; set; } = new List<MediaSizeRecord>();
    }

    /// <summary>
    /// maps the MediaSizes DriverProperty
    ///	<MediaSizeRecord ID =“1” PrintTicketOptionName=“A4” StringID="IDS_A4" />
    /// </summary>
    [XmlRoot("MediaSizeRecord")]
    public class MediaSizeRecord
    {
        /// <summary>
        /// Gets or sets the OEM unique media size ID.
        /// </summary>
        /// <value>
        /// The ID.
        /// </value>
        [XmlAttribute]
        public string ID { get; set; }

        /// <summary>
        /// Gets or sets the name of the print ticket option.
        /// </summary>
        /// <value>
        /// The name of the print ticket option.
        /// </value>
        [XmlAttribute]
        public string PrintTicketOptionName { get; set; }

        /// <summary>
        /// Gets or sets the string resource ID.
        /// </summary>
        /// <value>
        /// The string resource ID.
        /// </value>
        [XmlAttribute]
        public string StringID { get; set; }

    }
}
