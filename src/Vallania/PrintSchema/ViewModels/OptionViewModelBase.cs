using Vallania.PrintSchema.Models;
using System;
using System.Linq;

namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// View model of an option of a feature. Selecting it selects it in its parent feature
    /// and raises the conflicts it holds against other settings.
    /// </summary>
    public class OptionViewModelBase : ViewModelBase<IFeatureViewModel, IOptionModel>, IOptionViewModel
    {
        #region Fields

        private bool m_isSelected;
        private object m_value;

        #endregion Fields

        #region Events

        /// <summary>
        /// Event which fires when this option is selected or deselected.
        /// </summary>
        public event EventHandler Selected;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets or sets whether this option is the selected option of its parent feature.
        /// </summary>
        public virtual bool IsSelected
        {
            get { return m_isSelected; }
            set
            {
                if (m_isSelected != value)
                {
                    m_isSelected = value;

                    if (value && Parent != null && Parent.SelectedOption != this)
                    {
                        Parent.SelectedOption = this;
                    }

                    if (value)
                    {
                        RegisterConflicts();
                    }
                    else
                    {
                        UnregisterConflicts();
                    }

                    OnPropertyChanged("IsSelected");
                    OnSelected();
                }
            }
        }

        /// <summary>
        /// Gets or sets this option as one side of an on/off pair: true selects it,
        /// false selects another option of the parent feature.
        /// </summary>
        public virtual bool IsSelectedToggle
        {
            get { return IsSelected; }
            set
            {
                if (value)
                {
                    IsSelected = true;
                }
                else if (IsSelected && Parent != null)
                {
                    IOptionViewModel other = Parent.Options.FirstOrDefault(v => v != this);
                    if (other != null)
                    {
                        other.IsSelected = true;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value that the option stands for.
        /// </summary>
        public virtual object Value
        {
            get { return m_value; }
            set { m_value = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Raises the Selected event.
        /// </summary>
        protected virtual void OnSelected()
        {
            EventHandler eventHandler = Selected;

            if (eventHandler != null)
            {
                eventHandler(this, new EventArgs());
            }
        }

        #endregion Methods
    }
}
