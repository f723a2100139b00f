namespace Vallania.Media
{
    using Vallania.PrinterExtension.Serialization;
    using System.Collections.Generic;
    using System.Xml.Serialization;

    /// <summary>
    /// Set specific class for <c>MediaSize</c>.
    /// </summary>
    [XmlRoot("MediaSize")]
    public class MediaSize
    {
        #region Properties

        /// <summary>
        /// Gets or sets the bottom.
        /// </summary>
        /// <value>
        /// The bottom.
        /// </value>
        [XmlAttribute("bottom")]
        public int Bottom { get; set; }

        /// <summary>
        /// Gets or sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        [XmlAttribute("height")]
        public int Height { get; set; }

        /// <summary>
        /// Gets or sets the left.
        /// </summary>
        /// <value>
        /// The left.
        /// </value>
        [XmlAttribute("left")]
        public int Left { get; set; }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        [XmlAttribute("name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the right.
        /// </summary>
        /// <value>
        /// The right.
        /// </value>
        [XmlAttribute("right")]
        public int Right { get; set; }

        /// <summary>
        /// Gets or sets the top.
        /// </summary>
        /// <value>
        /// The top.
        /// </value>
        [XmlAttribute("top")]
        public int Top { get; set; }

        /// <summary>
        /// Gets or sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        [XmlAttribute("width")]
        public int Width { get; set; }
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaSize"/> class.
        /// </summary>
        public MediaSize() 
            : this(null) 
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MediaSize"/> class.
        /// </summary>
        /// <param name="ms">The ms.</param>
        public MediaSize(MediaSize ms)
        {
            // The parameterless constructor passes null, so every int stays 0 and Name stays null.
            this.AdaptTo(ms);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Adapts to.
        /// </summary>
        /// <param name="ms">The ms.</param>
        public void AdaptTo(MediaSize ms)
        {
            // A null source is ignored instead of rejected; the parameterless constructor relies
            // on this.
            if (ms != null)
            {
                // Fields are copied one by one; a new property must be added both here and in
                // IsEqual, or copies and comparisons will silently skip it.
                this.Bottom = ms.Bottom;
                this.Height = ms.Height;
                this.Left = ms.Left;
                this.Name = ms.Name;
                this.Right = ms.Right;
                this.Top = ms.Top;
                this.Width = ms.Width;
            }
        }

        /// <summary>
        /// Determines whether this instance is equal to the specified ms.
        /// </summary>
        /// <param name="ms">The ms.</param>
        /// <returns>
        /// 	<c>true</c> if the specified ms is equal; otherwise, <c>false</c>.
        /// </returns>
        public bool IsEqual(MediaSize ms)
        {
            // A null argument always compares unequal, even though a default instance has only
            // zero and null values.
            bool rv = false;

            if (ms != null)
            {
                // Name uses string ==, which is ordinal and case-sensitive, and two null names
                // count as equal.
                if (
                    ms.Bottom == this.Bottom   && 
                    ms.Height == this.Height   && 
                    ms.Left   == this.Left     && 
                    ms.Name   == this.Name     && 
                    ms.Right  == this.Right    && 
                    ms.Top    == this.Top      && 
                    ms.Width  == this.Width 
                )
                {
                    rv = true;
                }
            }

            return rv;
        }
        #endregion
    }

    /// <summary>
    /// Contains a list of MediaSizeAssociation
    /// </summary>
    [XmlRoot("MediaSizes")]
    public class MediaSizes
    {
        List<MediaSize> m_mediaSizes;

        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>
        /// The items.
        /// </value>
        [XmlElement(ElementName = "MediaSize", Type = typeof(MediaSize))]
        public List<MediaSize> Items
        {
            // The list is created on first read, so Items is never null when read, even after
            // deserializing XML with no MediaSize elements.
            get { return this.m_mediaSizes ?? (this.m_mediaSizes = new List<MediaSize>()); }
            // Assigning null is accepted; the next read replaces it with a fresh empty list.
            set { this.m_mediaSizes = value; }
        }

        /// <summary>
        /// Deserializes the specified XML data.
        /// </summary>
        /// <param name="xmlData">The XML data.</param>
        /// <returns></returns>
        public static MediaSizes Deserialize(string xmlData)
        {
            return XmlSerialization.DeserializeString<MediaSizes>(xmlData, null);
        }

        /// <summary>
        /// Serializes the specified collection.
        /// </summary>
        /// <param name="collection">The collection.</param>
        /// <returns></returns>
        public static string Serialize(MediaSizes collection)
        {
            return XmlSerialization.SerializeToStringFragment<MediaSizes>(collection);
        }
    }
}
