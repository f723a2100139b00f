using Vallania.Conflicts;
using Vallania.PrintConfig.Adapters;
using Vallania.PrintSchema.Models;
using Vallania.Overrides;

using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;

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
