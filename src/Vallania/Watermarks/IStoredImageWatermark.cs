namespace Vallania.Watermarks
{
    /// <summary>
    /// Image specific contract for managing stored watermarks.
    /// </summary>
    public interface IStoredImageWatermark : IStoredWatermark
    {
        /// <summary>
        /// The serialized version of the image from a stream within the file.
        /// </summary>
        string ImageData { get; set; }

        /// <summary>
        /// The name and extension of the watermark.
        /// </summary>
        string ImageFileName { get; set; }

        /// <summary>
        /// Holds the amount of scaling the image should be subject to.
        /// </summary>
        int ImageScaleHeight { get; set; }

        /// <summary>
        /// Holds the amount of scaling the image should be subject to.
        /// </summary>
        int ImageScaleWidth { get; set; }

        /// <summary>
        /// Holds the angle which will rotate the image.
        /// </summary>
        int ImageAngle { get; set; }

        /// <summary>
        /// Conventional image initialization routine.
        /// </summary>
        /// <param name="bagType">Denotes which file store to pull the details from</param>
        /// <param name="title">Name of the watermark</param>
        /// <param name="filePath">Full length string representing the
        /// path to the image to serialize.</param>
        void Initialize(PropertyBagType bagType, string title, string filePath);
    }
}
