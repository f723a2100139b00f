using Vallania.PrintSchema.Models;
using System;
using System.Linq;

namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// View model of a feature: its options, its sub-features and the selected option,
    /// kept in step with the feature model (and so with the user print ticket).
    /// </summary>
    public class FeatureViewModelBase : ViewModelBase<IFeatureViewModel, IFeatureModel>, IFeatureViewModel
    {
        #region Fields

        protected IOptionViewModel m_selectedOption;
        private IOptionViewModel m_initialOption;
        private IStringIndexedList<IOptionViewModel> m_options;
        private IStringIndexedList<IFeatureViewModel> m_subFeatures;

        #endregion Fields

        #region Events

        /// <summary>
        /// Event which fires when an option of this feature is selected.
        /// </summary>
        public event EventHandler Selected;

        #endregion Events

        #region Properties

        /// <summary>
        /// Gets the option that this feature falls back to.
        /// </summary>
        public IOptionViewModel DefaultOption { get; protected set; }

        /// <summary>
        /// Gets whether this feature offers one option only.
        /// </summary>
        public bool IsSingleOptionFeature
        {
            get { return Options.Count == 1; }
        }

        /// <summary>
        /// Gets the options of this feature; built by PopulateOptions when not yet built.
        /// </summary>
        public IStringIndexedList<IOptionViewModel> Options
        {
            get
            {
                if (m_options == null)
                {
                    PopulateOptions();
                }
                return m_options;
            }
            protected set { m_options = value; }
        }

        /// <summary>
        /// Gets or sets the selected option; selecting writes the option into the model.
        /// </summary>
        public virtual IOptionViewModel SelectedOption
        {
            get { return m_selectedOption; }
            set
            {
                if (m_selectedOption != value)
                {
                    if (!IsModified)
                    {
                        m_initialOption = m_selectedOption;
                    }

                    IOptionViewModel old = m_selectedOption;
                    m_selectedOption = value;

                    if (m_selectedOption != null)
                    {
                        m_selectedOption.IsSelected = true;
                    }

                    if (Model != null && m_selectedOption != null && m_selectedOption.Model != null)
                    {
                        Model.SelectedOption = m_selectedOption.Model;
                    }

                    if (old != null)
                    {
                        old.IsSelected = false;
                    }
                    else
                    {
                        m_initialOption = m_selectedOption;
                    }

                    IsModified = m_selectedOption != m_initialOption;
                    OnPropertyChanged("SelectedOption");
                }

                OnSelected();
            }
        }

        /// <summary>
        /// Gets the sub-features of this feature; built by PopulateSubFeatures when not yet built.
        /// </summary>
        public IStringIndexedList<IFeatureViewModel> SubFeatures
        {
            get
            {
                if (m_subFeatures == null)
                {
                    PopulateSubFeatures();
                }
                return m_subFeatures;
            }
            protected set { m_subFeatures = value; }
        }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Commits this feature, its selected option and its sub-features.
        /// </summary>
        public override bool Commit(bool committing)
        {
            bool success = base.Commit(committing);

            if (success && m_selectedOption != null)
            {
                success = m_selectedOption.Commit(committing);
            }

            if (success && m_subFeatures != null)
            {
                success = m_subFeatures.All(v => v == null || v.Commit(committing));
            }

            return success;
        }

        /// <summary>
        /// Passes the Modified and ModificationUndone events of a sub-feature on to this feature.
        /// </summary>
        protected void BindSubFeatureModificationEvents(IFeatureViewModel subFeature)
        {
            if (subFeature != null)
            {
                subFeature.Modified += (s, e) => OnModified();
                subFeature.ModificationUndone += (s, e) => OnModificationUndone();
            }
        }

        protected IStringIndexedList<IOptionViewModel> BuildOptionList()
        {
            return new NamedItemList<IOptionViewModel>();
        }

        protected IStringIndexedList<IFeatureViewModel> BuildSubFeaturesList()
        {
            return new NamedItemList<IFeatureViewModel>();
        }

        /// <summary>
        /// Loads the selection of the model into the options.
        /// </summary>
        protected override void InitializeSettings()
        {
            base.InitializeSettings();

            IOptionModel selected = Model == null ? null : Model.SelectedOption;
            if (selected != null)
            {
                m_selectedOption = Options.FirstOrDefault(v => v.Model == selected);
                if (m_selectedOption != null)
                {
                    m_selectedOption.IsSelected = true;
                }
            }
            m_initialOption = m_selectedOption;
            DefaultOption = m_selectedOption ?? Options.FirstOrDefault();
        }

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

        /// <summary>
        /// Builds an option view model for each option of the model.
        /// </summary>
        protected virtual void PopulateOptions()
        {
            Options = BuildOptionList();

            if (Model != null && Context != null)
            {
                foreach (IOptionModel optionModel in Model.Options)
                {
                    Options.Add(Context.PrintQueueData.ViewModelFactory.BuildOptionViewModel(this, optionModel, Context));
                }
            }
        }

        /// <summary>
        /// Builds a feature view model for each sub-feature of the model.
        /// </summary>
        protected virtual void PopulateSubFeatures()
        {
            SubFeatures = BuildSubFeaturesList();

            if (Model != null && Context != null)
            {
                foreach (IFeatureModel featureModel in Model.SubFeatures)
                {
                    IFeatureViewModel featureVM = Context.PrintQueueData.ViewModelFactory.BuildFeature(this, featureModel, Context);
                    if (featureVM != null)
                    {
                        BindSubFeatureModificationEvents(featureVM);
                        SubFeatures.Add(featureVM);
                    }
                }
            }
        }

        protected override void DisposeResources(bool disposing)
        {
            m_selectedOption = null;
            m_initialOption = null;
            m_options = null;
            m_subFeatures = null;
            DefaultOption = null;

            base.DisposeResources(disposing);
        }

        #endregion Methods
    }
}
