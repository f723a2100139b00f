
namespace Vallania.Overlays
{
    /// <summary>
    /// Stored Overlay instance that has all the required details.
    /// </summary>
    public class StoredOverlay : IStoredOverlay
    {
        /// <summary>
        /// The overlay color.
        /// </summary>
        public string Color { get; set; }

        /// <summary>
        /// The overlay title.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the XML file name.
        /// </summary>
        public string FileName { get; set; }

        /// <summary>
        /// The overlay orientation.
        /// </summary>
        public string Orientation { get; set; }

        /// <summary>
        /// The overlay paper size.
        /// </summary>
        public string PaperSize { get; set; }

        /// <summary>
        /// The overlay resolution.
        /// </summary>
        public string Resolution { get; set; }

        /// <summary>
        /// Clone (deep copy) a stored overlay object.
        /// </summary>
        /// <returns>A deep copy of the stored overlay.</returns>
        public IStoredOverlay Clone()
        {
            return new StoredOverlay()
            {
                Color = this.Color,
                Description = this.Description,
                FileName = this.FileName,
                Orientation = this.Orientation,
                PaperSize = this.PaperSize,
                Resolution = this.Resolution
            };
        }
    }
}
