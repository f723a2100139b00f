using Vallania.Overrides;
using Vallania.Conflicts;
using Vallania.DriverProperties;
using Vallania.Overlays;
using Vallania.PrintConfig.Adapters;
using Vallania.PrintSchema;
using Vallania.PrintSchema.Models;

using System;
using System.Diagnostics.Contracts;
using System.Runtime.CompilerServices;
using System.Windows;

namespace Vallania.PrintSchema.ViewModels
{
    public enum DuplexMode { Unknown, Automatic, Manual }

    public interface IFeatureViewModel : IViewModel<IFeatureViewModel, IFeatureModel>
    {
        event EventHandler Selected;

        IOptionViewModel DefaultOption { get; }
        bool IsSingleOptionFeature { get; }
        IStringIndexedList<IOptionViewModel> Options { get; }
        IOptionViewModel SelectedOption { get; set; }
        IStringIndexedList<IFeatureViewModel> SubFeatures { get; }
    }
}
