/*
 * Represents a media size sub-feature that defaults to lorriria:UsePageMediaSize. When
 * ResetOnDisable is on, it switches to that option while it is invalid. Making the feature invalid
 * saves the current selection and switches to UsePageMediaSize, and making it valid again restores
 * the saved selection.
 */
namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// A FeatureViewModelBase that represents the SubMediaSizeViewModel feature
    /// </summary>
    public class SubMediaSizeViewModel : FeatureViewModelBase
    {
        private bool m_resetOnDisable;
        /// <summary>
        /// Set to UsePageMediaSize in InitializeSettings, so re-enabling before any disable selects
        /// that option.
        /// </summary>
        private IOptionViewModel m_selectedSave;

        /// <summary>
        /// Gets or sets if it is valid
        /// </summary>
        public override bool IsValid
        {
            get
            {
                return base.IsValid;
            }
            set
            {
                if (ResetOnDisable == true)
                {
                    // The selection changes before IsValid is stored. Each set to false overwrites
                    // the saved choice, so two invalidations in a row leave UsePageMediaSize
                    // saved.
                    if (value == true)
                    {
                        base.SelectedOption = m_selectedSave;
                    }
                    else
                    {
                        m_selectedSave = base.SelectedOption;
                        base.SelectedOption = Options["lorriria:UsePageMediaSize"];
                    }
                }
                base.IsValid = value;
            }
        }

        /// <summary>
        /// Gets or sets if it will reset on disable
        /// </summary>
        public virtual bool ResetOnDisable
        {
            get
            {
                return m_resetOnDisable;
            }
            set
            {
                m_resetOnDisable = value;
            }
        }

        /// <summary>
        /// Gets or sets the selected option
        /// </summary>
        public override IOptionViewModel SelectedOption
        {
            get
            {
                IOptionViewModel selOption = null;
                if ((selOption = base.SelectedOption) == null)
                {
                    // An empty selection is filled with UsePageMediaSize on the first read.
                    selOption = Options["lorriria:UsePageMediaSize"];
                    base.SelectedOption = selOption;
                }
                return selOption;
            }
            set
            {
                base.SelectedOption = value;
            }
        }

        protected override void InitializeSettings()
        {
            m_selectedSave = Options["lorriria:UsePageMediaSize"];
            DefaultOption = Options["lorriria:UsePageMediaSize"];
        }
    }
}
