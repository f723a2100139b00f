/*
 * The view model of a feature over IFeatureModel. It exposes its options, a default option, a
 * selected option that can be set, its subfeatures and a Selected event. DuplexMode is declared
 * here too, with Unknown as its default value.
 */
using Vallania.PrintSchema.Models;

using System;

namespace Vallania.PrintSchema.ViewModels
{
    public enum DuplexMode { Unknown, Automatic, Manual }

    public interface IFeatureViewModel : IViewModel<IFeatureViewModel, IFeatureModel>
    {
        event EventHandler Selected;

        IOptionViewModel DefaultOption { get; }
        /// <summary>
        /// Says whether the feature has just one option.
        /// </summary>
        bool IsSingleOptionFeature { get; }
        IStringIndexedList<IOptionViewModel> Options { get; }
        IOptionViewModel SelectedOption { get; set; }
        IStringIndexedList<IFeatureViewModel> SubFeatures { get; }
    }
}
