using System.Collections.Generic;

namespace Vallania.Overlays
{
    public interface IOverlayStore
    {
        string OverlayPath { get; }

        /// <summary>
        /// List of overlays in the overlay store
        /// </summary>
        IEnumerable<IStoredOverlay> Overlays { get; }

        /// <summary>
        /// Load the overlay store
        /// </summary>
        void Load();

        /// <summary>
        /// Store the overlay store
        /// </summary>
        void Store(IEnumerable<IStoredOverlay> overlays);
    }

    public interface IStoredOverlay
    {
        /// <summary>
        /// Color of Overlay.
        /// </summary>
        string Color { get; set; }

        /// <summary>
        /// Description of the Overlay
        /// </summary>
        string Description { get; set; }

        /// <summary>
        /// FileName of Overlay.
        /// </summary>
        string FileName { get; set; }

        /// <summary>
        /// Orientation of Overlay.
        /// </summary>
        string Orientation { get; set; }

        /// <summary>
        ///  Paper Size of Overlay.
        /// </summary>
        string PaperSize { get; set; }

        /// <summary>
        /// Scaling Resolution of Overlay
        /// </summary>
        string Resolution { get; set; }
    }
}
