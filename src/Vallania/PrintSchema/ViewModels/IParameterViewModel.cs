/*
 * Parameter view models: the base gives an untyped Value, and the generic form hides it with a
 * typed Value and adds DefaultValue and UnitType.
 */
using Vallania.PrintSchema.Models;

namespace Vallania.PrintSchema.ViewModels
{
    public interface IParameterViewModel : IViewModel<IViewModel, IParameterModel>
    {
        object Value { get; set; }
    }

    public interface IParameterViewModel<T> : IParameterViewModel
    {
        T DefaultValue { get; }
        string UnitType { get;  }

        new T Value { get; set; }
    }
}
