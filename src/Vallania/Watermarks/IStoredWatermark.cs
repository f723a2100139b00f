using System;

namespace Vallania.Watermarks
{
    /// <summary>
    /// This contract represents storage persistence of watermarks across the USD
    /// without incurring external layer exposure.
    /// </summary>
    public interface IStoredWatermark
    {
        /// <summary>
        /// Unique identification for a watermark.
        /// </summary>
        Guid ID { get; set; }

        /// <summary>
        /// The type of border, if any.
        /// </summary>
        Borders Border { get; set; }

        /// <summary>
        /// How much each border feature is to be offset, per se,
        /// from the edge of the total image size.
        /// </summary>
        int BorderOffset { get; set; }

        /// <summary>
        /// The width of border feature stroke.
        /// </summary>
        int BorderWidth { get; set; }

        /// <summary>
        /// The length of the path element in the border feature that
        /// helps render a dashed circle or rectangle.
        /// </summary>
        int BorderDashLength { get; set; }

        /// <summary>
        /// Indicates where the watermark will be placed on the page.
        /// </summary>
        Placement Placement { get; set; }

        /// <summary>
        /// Indicates whether the object holds anything of value.
        /// </summary>
        bool IsEmpty { get; }

        /// <summary>
        /// Vertical distance from the top of the unmodified page file image.
        /// </summary>
        int OffsetHeight { get; set; }

        /// <summary>
        /// Horizontal distance from the left side of the unmodified page file image.
        /// </summary>
        int OffsetWidth { get; set; }

        /// <summary>
        /// Some string value that is/can be mapped -- herein Uri schemes are not
        /// utilized due to possible serialization issues.
        /// </summary>
        string ResourceID { get; set; }

        /// <summary>
        /// Indicates whether the watermark is obtained from storage on one of the
        /// property bags.
        /// </summary>
        PropertyBagType Source { get; set; }

        /// <summary>
        /// Name of the watermark (includes file extension).
        /// </summary>
        string Title { get; set; }

        /// <summary>
        /// The title displayed to users.
        /// </summary>
        string TitleResourceID { get; set; }

        /// <summary>
        /// How transparent the watermark is to be when rendered.
        /// </summary>
        int TransparencyPercent { get; set; }

        /// <summary>
        /// Property initialization
        /// </summary>
        void Initialize();

        /// <summary>
        /// General object initialization.
        /// </summary>
        /// <param name="bagType">From which property bag the object originated.</param>
        /// <param name="title">Name of the watermark.</param>
        void Initialize(PropertyBagType bagType, string title);

        /// <summary>
        /// Allows overridden objects to deep copy -- this library does not 
        /// utilize ICloneable interface.
        /// </summary>
        IStoredWatermark Copy();
    }
}
