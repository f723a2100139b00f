using System.Collections.Generic;

namespace Vallania.Watermarks
{
    /// <summary>
    /// Manages watermark repository persistence.
    /// </summary>
    public interface IWatermarkStore
    {
        /// <summary>
        /// Creates a new image watermark.
        /// </summary>
        IStoredImageWatermark CreateImage(string title, string filename);

        /// <summary>
        /// Creates a new text watermark.
        /// </summary>
        IStoredTextWatermark CreateText(string title, string text);

        /// <summary>
        /// Creates a new templated text watermark.
        /// </summary>
        IStoredTextWatermark CreateTemplatedText(string title, string text);

        /// <summary>
        /// Commences storage for a given driver.
        /// </summary>
        void Initialize(IWatermarkStreamManager streamManager);

        /// <summary>
        /// Load watermarks from storage.
        /// </summary>
        IEnumerable<IStoredWatermark> Load();

        /// <summary>
        /// Store watermarks in the storage.
        /// </summary>
        /// <param name="marks">Watermarks to be stored.</param>
        void Store(IEnumerable<IStoredWatermark> marks);
    }
}
