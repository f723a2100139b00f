using Vallania.PrintSchema.Models;

using System;

namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// The view model of an option, with its parent feature view model; it has a selected state, a
    /// toggle form of it and an untyped value.
    /// </summary>
    public interface IOptionViewModel : IViewModel<IFeatureViewModel, IOptionModel>
    {
        event EventHandler Selected;

        bool IsSelected { get; set; }

        bool IsSelectedToggle { get; set; }
        
        object Value { get; set; }
    }
}
