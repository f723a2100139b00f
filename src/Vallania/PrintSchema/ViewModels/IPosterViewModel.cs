using System;
using System.Windows.Input;

namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// Interface that represents a property bag generated view model for a page poster.
    /// </summary>
    public interface IPosterViewModel : IFeatureViewModel
    {
        /// <summary>
        /// The command used to cancel editing a border alignment.
        /// </summary>
        ICommand CancelBorderAlignmentCommand { get; }

        Action CloseWindowAction { set; }

        void CreateBackUp();
    }
}
