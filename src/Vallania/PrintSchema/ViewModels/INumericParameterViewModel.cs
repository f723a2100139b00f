/*
 * A numeric parameter view model with bounds and a step. It has commands that lower or raise the
 * value, and DecrementIncrementAmount can be set.
 */
using System.Windows.Input;

namespace Vallania.PrintSchema.ViewModels
{
    public interface INumericParameterViewModel<T> : IParameterViewModel<T>
    {
        T MaxValue { get; }
        T MinValue { get; }
        T Multiple { get; }
        int DecrementIncrementAmount { get; set; }
        ICommand DecrementValueCommand { get; }
        ICommand IncrementValueCommand { get; }
    }

    public interface IIntegerParameterViewModel : INumericParameterViewModel<int>
    {
    }

    public interface IDecimalParameterViewModel : INumericParameterViewModel<double>
    {
    }
}
