using System;
using Vallania.PrintSchema;
using Vallania.PrintSchema.ViewModels;

namespace Vallania.Conflicts
{
    /// <summary>
    /// Define a simple direct conflict between one Conflictable and another.
    /// </summary>
    public class Conflict : ObservableDisposableObject, IConflict
    {
        #region Conflict Members
        /// <summary>
        /// Gets or sets the constrained type.
        /// </summary>
        /// <value>
        /// The constrained type.
        /// </value>
        public virtual PrintSchemaConstrainedSetting ConstraintType
        {
            get { return m_constrainedType; }
            protected set { m_constrainedType = value; OnPropertyChanged("ConstraintType"); }
        }
        private PrintSchemaConstrainedSetting m_constrainedType = PrintSchemaConstrainedSetting.Unknown;


        /// <summary>
        /// Gets or sets the target.
        /// </summary>
        /// <value>
        /// The target.
        /// </value>
        public IConflictable Target
        {
            get { return m_target; }
            set
            {
                m_target = value; 
                OnPropertyChanged("Target");
            }
        }
        private IConflictable m_target;

        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="Conflict"/> class.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="type">The type.</param>
        /// <exception cref="System.InvalidOperationException">To use a conflict, a valid constrained type must be specified</exception>
        public Conflict(IConflictable target, PrintSchemaConstrainedSetting type = PrintSchemaConstrainedSetting.PrintTicket)
        {
            m_target = target;
            if (type == PrintSchemaConstrainedSetting.Unknown || type == default(PrintSchemaConstrainedSetting))
                throw new InvalidOperationException("To use a conflict, a valid constrained type must be specified");
            m_constrainedType = type;
        }

        /// <summary>
        /// Checks for conflict.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public virtual bool CheckConflict(IConflictable source)
        {
            return true;
        }

        /// <summary>
        /// Creates the back conflict.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns></returns>
        public virtual IConflict CreateBackConflict(IConflictable target)
        {
            return new Conflict(target, this.ConstraintType);
        }

        #region Object Overrides
        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            var conflict = obj as IConflict;
            if (conflict != null)
            {
                return Target == conflict.Target;
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(Target);
        }
        #endregion

        /// <summary>
        /// Disposes the resources.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void DisposeResources(bool disposing)
        {
            m_target = null;
        }
    }

    public class FeatureConflictWithParameter : Conflict
    {
        private Func<int, bool> m_comparator;
        private IParameterViewModel m_targetParameter;

        /// <summary>
        /// Gets the type of the constraint.
        /// </summary>
        /// <value>
        /// The type of the constraint.
        /// </value>
        public override PrintSchemaConstrainedSetting ConstraintType
        {
            get { return PrintSchemaConstrainedSetting.PrintTicket; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FeatureConflictWithParameter"/> class.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="comparator">The comparator.</param>
        /// <exception cref="System.InvalidOperationException">
        /// Target is expected to be a valid IParameterViewModel object
        /// or
        /// The parameter view model is expected to have a valid Model
        /// </exception>
        public FeatureConflictWithParameter(IConflictable target, Func<int, bool> comparator) :
            base(target, PrintSchemaConstrainedSetting.PrintTicket)
        {
            m_comparator = comparator;
            m_targetParameter = target as IParameterViewModel;
            if (m_targetParameter == null)
                throw new InvalidOperationException("Target is expected to be a valid IParameterViewModel object");
            if (m_targetParameter.Model == null)
                throw new InvalidOperationException("The parameter view model is expected to have a valid Model");
        }

        /// <summary>
        /// Checks the conflict.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public override bool CheckConflict(IConflictable source)
        {
            var val = int.Parse(m_targetParameter.Model.UserTicket.Value);
            return m_comparator.Invoke(val);
        }
    }

    public class ParameterConflictWithFeature : Conflict
    {
        private Func<int, bool> m_comparator;

        /// <summary>
        /// Gets the type of the constraint.
        /// </summary>
        /// <value>
        /// The type of the constraint.
        /// </value>
        public override PrintSchemaConstrainedSetting ConstraintType
        {
            get { return PrintSchemaConstrainedSetting.PrintTicket; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ParameterConflictWithFeature"/> class.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="comparator">The comparator.</param>
        public ParameterConflictWithFeature(IConflictable target, Func<int, bool> comparator)
            : base(target, PrintSchemaConstrainedSetting.PrintTicket)
        {
            m_comparator = comparator;
        }

        /// <summary>
        /// Checks for conflict.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <returns></returns>
        public override bool CheckConflict(IConflictable source)
        {
            var sourceParam = source as IParameterViewModel;
            var val = int.Parse(sourceParam.Model.UserTicket.Value);
            return m_comparator.Invoke(val);
        }

        /// <summary>
        /// Creates the back conflict.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns></returns>
        public override IConflict CreateBackConflict(IConflictable target)
        {
            return new FeatureConflictWithParameter(target, m_comparator);
        }
    }
}
