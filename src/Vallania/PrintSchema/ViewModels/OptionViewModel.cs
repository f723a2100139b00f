using Vallania.Conflicts;
using Vallania.PrintSchema.Models;
using Vallania.Overlays;
using Vallania.Overrides;

using System;

namespace Vallania.PrintSchema.ViewModels
{
    public interface IOptionViewModel : IViewModel<IFeatureViewModel, IOptionModel>
    {
        event EventHandler Selected;

        bool IsSelected { get; set; }

        bool IsSelectedToggle { get; set; }
        
        object Value { get; set; }
    }
}
