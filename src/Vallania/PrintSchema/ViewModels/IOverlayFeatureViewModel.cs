/*
 * A feature view model for overlays that keeps them in an IOverlayStore and offers delete and
 * cancel commands. It also has a custom overlay name, a backup call and a write-only action for
 * closing the window.
 */
using Vallania.Overlays;

using System;
using System.Windows.Input;

namespace Vallania.PrintSchema.ViewModels
{
    public interface IOverlayFeatureViewModel : IFeatureViewModel
    {
        IOverlayStore Storage { get; set; }

        ICommand CancelCustomCommand { get; }
        ICommand CancelOverlayCommand { get; }
        /// <summary>
        /// Write-only, because the host passes in how to close the window.
        /// </summary>
        Action CloseWindowAction { set; }
        string CustomOverlayName { get; set; }
        ICommand DeleteCommand { get; }

        void CreateBackUp();
    }
}
