/*
 * Wraps print-schema parameter models in view models that track user edits against the value held
 * before the first change. Construct picks a concrete view model by testing which parameter
 * interface the model implements, then initializes it with the parent, name, display text, help
 * text and context. NativePVM casts the general model to its specific interface and owns the
 * change-tracking Value setter. The numeric and text branches expose the model's defaults, limits
 * and units. Numeric view models add increment and decrement commands that step the value only
 * within MinValue and MaxValue.
 */
using Vallania.PrintSchema.Models;

using System;
using System.Windows.Input;

using Vallania.Commands;


namespace Vallania.PrintSchema.ViewModels
{
    public abstract class ParameterViewModel : ViewModelBase<IViewModel, IParameterModel>, IParameterViewModel
    {
        /// <summary>
        /// Lists IParameterViewModel again, so its explicit Value implementation replaces the outer
        /// class's null implementation for every nested view model.
        /// </summary>
        public abstract class NativePVM<ModInt> : ParameterViewModel, IParameterViewModel
            where ModInt : class, IParameterModel
        {
            protected object InitialValue
            {
                get { return m_initialVal; }
                set { m_initialVal = value; }
            }

            protected ModInt NativeModel
            {
                // The cast is done on first access and cached in m_native, so a later change to
                // Model is not picked up.
                get { return m_native ?? (m_native = Model.As<ModInt>()); }
            }

            object IParameterViewModel.Value
            {
                get { return NativeModel.Value; }
                set
                {
                    // Read before the write so it can become InitialValue below.
                    var currVal = NativeModel.Value;
                    // The stored value is compared with the string form of the new value; the
                    // write, conflict registration and notification happen only when they differ.
                    if (!Equals(currVal, Convert.ToString(value)))
                    {
                        NativeModel.Value = value;
                        RegisterConflicts();
                        OnPropertyChanged("Value");
                    }

                    // InitialValue is captured only on entering the modified state. Example: the
                    // model holds 5; setting 7 stores InitialValue 5 and IsModified true; setting
                    // 5 again gives IsModified false, and the next edit captures a fresh
                    // InitialValue.
                    if (!IsModified)
                    {
                        InitialValue = currVal;
                    }

                    // Setting null always clears IsModified.
                    IsModified = value != null && !value.Equals(InitialValue);
                }
            }

            private object m_initialVal;
            private ModInt m_native;
        }

        public abstract class NumericViewModel<ValType> : NativePVM<INumericParameterModel<ValType>>,
                                                          INumericParameterViewModel<ValType>
        {
            public ICommand DecrementValueCommand
            {
                get
                {
                    // Created once; the command parameter becomes the amount, and null means
                    // DecrementIncrementAmount is used.
                    return m_decCmd ?? (m_decCmd = new RelayCommand<object>(v => DecrementValue(v)));
                }
            }

            /// <summary>
            /// The step used when a command passes no amount; it starts at 1.
            /// </summary>
            public int DecrementIncrementAmount
            {
                get { return m_chg; }
                set { m_chg = value; }
            }

            public ICommand IncrementValueCommand
            {
                get
                {
                    return m_incCmd ?? (m_incCmd = new RelayCommand<object>(v => IncrementValue(v)));
                }
            }

            public ValType DefaultValue
            {
                get { return NativeModel.DefaultValue; }
            }

            public ValType MaxValue
            {
                get { return NativeModel.MaxValue; }
            }

            public ValType MinValue
            {
                get { return NativeModel.MinValue; }
            }

            public ValType Multiple
            {
                get { return NativeModel.Multiple; }
            }

            public string UnitType
            {
                get { return NativeModel.UnitType; }
            }

            public ValType Value
            {
                get { return NativeModel.Value; }
                // Goes through the interface setter so change tracking and notification apply to
                // typed writes too.
                set { ((IParameterViewModel)this).Value = value; }
            }

            protected virtual void DecrementValue(object amount)
            {
                // Dynamic, so the subtraction and comparison resolve for the actual ValType at run
                // time.
                dynamic val = Value;
                dynamic chg = DecrementIncrementAmount;

                if (amount != null)
                {
                    // A command amount overrides the step; Convert.ChangeType throws if it cannot
                    // be converted to ValType.
                    chg = System.Convert.ChangeType(amount, typeof(ValType));
                }

                // Out-of-range results are dropped rather than clamped: with Value 0, MinValue 0
                // and step 1, 0 - 1 = -1 is below the minimum, so Value stays 0.
                if (val - chg >= MinValue)
                {
                    ((IParameterViewModel)this).Value = val - chg;
                }
            }

            protected virtual void IncrementValue(object amount)
            {
                dynamic val = Value;
                dynamic chg = DecrementIncrementAmount;

                if (amount != null)
                {
                    chg = System.Convert.ChangeType(amount, typeof(ValType));
                }

                // Same rule at the top: with Value 10, MaxValue 10 and step 1, 11 is rejected and
                // nothing changes.
                if (val + chg <= MaxValue)
                {
                    ((IParameterViewModel)this).Value = val + chg;
                }
            }

            private ICommand m_decCmd;
            private ICommand m_incCmd;
            private int m_chg = 1;
        }

        public abstract class TextViewModel : NativePVM<ITextParameterModel>,
                                              ITextParameterViewModel
        {
            public int MaxLength { get { return NativeModel.MaxLength; } }

            public int MinLength { get { return NativeModel.MinLength; } }

            public string DefaultValue
            {
                get { return NativeModel.DefaultValue; }
            }

            public string UnitType
            {
                get { return NativeModel.UnitType; }
            }

            /// <summary>
            /// Repeats NativePVM's tracking for the string-typed property but raises the
            /// notification before RegisterConflicts; writes through the interface still use
            /// NativePVM's setter.
            /// </summary>
            public string Value
            {
                get { return NativeModel.Value; }
                set
                {
                    var currVal = NativeModel.Value;
                    if (value != currVal)
                    {
                        NativeModel.Value = value;
                        OnPropertyChanged("Value");
                        RegisterConflicts();
                    }

                    if (!IsModified)
                    {
                        InitialValue = currVal;
                    }

                    IsModified = value != null && !value.Equals(InitialValue);
                }
            }
        }

        public class DecimalViewModel : NumericViewModel<double>, IDecimalParameterViewModel
        {
        }

        public class IntegerViewModel : NumericViewModel<int>, IIntegerParameterViewModel
        {
        }

        public class QNameViewModel : TextViewModel, IQNameParameterViewModel
        {
        }

        public class StringViewModel : TextViewModel, IStringParameterViewModel
        {
        }

        /// <summary>
        /// Interfaces are tested in this order and the first match wins. An unmatched model returns
        /// null without Initialize being called.
        /// </summary>
        public static IParameterViewModel Construct(
            IParameterModel model, IViewModel parent, IContext context,
            string name = null, object displayNameObj = null, object helpTextObj = null)
        {
            IParameterViewModel rv = null;
            if (model is IDecimalParameterModel)
            {
                rv = new DecimalViewModel();
            }
            else if (model is IIntegerParameterModel)
            {
                rv = new IntegerViewModel();
            }
            else if (model is IQNameParameterModel)
            {
                rv = new QNameViewModel();
            }
            else if (model is IStringParameterModel)
            {
                rv = new StringViewModel();
            }

            if (rv != null)
            {
                rv.Initialize(model, parent, name, displayNameObj, context, helpTextObj);
            }

            return rv;
        }

        /// <summary>
        /// Placeholder for the outer type; each nested view model re-implements this through
        /// NativePVM.
        /// </summary>
        object IParameterViewModel.Value
        {
            get { return null; }
            set { }
        }
    }
}
