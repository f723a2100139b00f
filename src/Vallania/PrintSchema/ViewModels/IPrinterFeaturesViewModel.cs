using System;

namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// Contract for a view model used to hold an list of grouped printer features.
    /// </summary>
    public interface IPrinterFeaturesViewModel : IDisposable {
        /// <summary>
        /// Method to intiailze the view model from existing print queue data
        /// </summary>
        /// <param name="queueData">IPrintQueueData object that has the ticket, queue info, etc.</param>
        void Initialize(IPrintQueueData queueData);

        /// <summary>
        /// Indicates whether OCM data is available for the print queue.
        /// </summary>
        bool OCMDataAvailable { get; }

        /// <summary>
        /// A list of grouped features.
        /// </summary>
        IStringIndexedList<IFeatureViewModel> Features { get; }

        /// <summary>
        /// The currently selected feature.
        /// </summary>
        IFeatureViewModel SelectedFeature { get; set; }
    }
}
