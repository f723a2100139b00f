using System.Collections.Generic;
using System.Windows.Input;

using Vallania.Watermarks;

namespace Vallania.PrintSchema.ViewModels
{
	/// <summary>
	/// Interface that represents a property bag view model for a page watermarks.
	/// </summary>
	public interface IWatermarkFeatureViewModel : IFeatureViewModel
	{
	    /// <summary>
        /// Manages fonts across the viewmodel stack.
        /// </summary>
        IFontWrangler FontWrangler { get; }

        /// <summary>
        /// Manages images across the viewmodel stack.
        /// </summary>
        IImageWrangler ImageWrangler { get; }

		/// <summary>
		/// A wrapper for the borderFeature
		/// </summary>
		IFeatureViewModel BorderFeature { get; }

        /// <summary>
        /// The command to initiate cancel editing a watermark.
        /// </summary>
        ICommand CancelEditCommand { get; }

        /// <summary>
        /// The command to delete an existing watermark.
        /// </summary>
        ICommand DeleteWatermarkCommand { get; }

        /// <summary>
        /// The command to edit a watermark.
        /// </summary>
        ICommand EditWatermarkCommand { get; }

		/// <summary>
		/// Gets whether or not the currently selected watermark is being editing in the 
		/// settings UI.
		/// </summary>
		bool IsEditing { get; }

		/// <summary>
		/// Provides access to the font color feature.
		/// </summary>
		IFeatureViewModel FontColorFeature { get; }

		/// <summary>
		/// Provides access to the font list.
		/// </summary>
		IEnumerable<string> FontList { get; }

		/// <summary>
		/// Provides access to the font list feature.
		/// </summary>
		IFeatureViewModel FontListFeature { get; }

		/// <summary>
		/// The command to display the dialog for picking a new image file to use as a watermark.
		/// </summary>
		ICommand PickNewImageFileCommand { get; }

        /// <summary>
        /// The command to create a new image watermark.
        /// </summary>
        ICommand NewImageWatermarkCommand { get; }

        /// <summary>
        /// The command to create a new text watermark.
        /// </summary>
        ICommand NewTextWatermarkCommand { get; }

        /// <summary>
        /// The command to create a new templated text watermark.
        /// </summary>
        ICommand NewTemplatedTextWatermarkCommand { get; }

		/// <summary>
		/// Indicates that the backing watermark is not being edited in the UI and can change.
		/// </summary>
		bool NotEditingAndIsMutable { get; }

		/// <summary>
		/// Intended for use only by the view model to populate the feature and option view model collections
		/// according to the currently loaded watermarks.
		/// </summary>
		void Load();

		/// <summary>
		/// Takes changes made in the UI to the currently selected watermark and makes them part of the feature.
		/// </summary>
		void Store();

		/// <summary>
		/// The command to initiate completion of an edit of the currently selected watermark.
		/// </summary>
		ICommand SaveEditCommand { get; }

		/// <summary>
		/// The currently selected watermark.
		/// </summary>
		IWatermarkOptionViewModel SelectedWatermark { get; set; }

		/// <summary>
		/// Provides access to the placement feature.
		/// </summary>
		IFeatureViewModel PlacementFeature { get; }

		/// <summary>
		/// The watermark storage and structure persistence library
		/// </summary>
		IWatermarkStore Storage { get; }
	}
}
