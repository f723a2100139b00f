/*
 * Manages a poster feature whose border-alignment settings can be edited and then cancelled.
 * CreateBackUp records the overlap, border width and dash length parameters, the alignment-border
 * toggle and the target media size. CancelBorderAlignmentCommand writes those values back and then
 * calls CloseWindowAction, so CreateBackUp must run before the command is used. Conflict setup
 * makes the width and dash length parameters conflict with the alignment border being off.
 * IsBorderAlignmentEnabled is re-announced whenever the selected option changes.
 */
using Vallania.Commands;
using System;
using System.Windows.Input;

namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// A FeatureViewModelBase that represents the lorriria:Poster Parent Feature
    /// </summary>
    public class PosterViewModel : FeatureViewModelBase, IPosterViewModel
    {
        /// <summary>
        /// Created on the first read of CancelBorderAlignmentCommand and reused afterwards.
        /// </summary>
        private ICommand m_cancelBorderAlignmentCmd;
        /// <summary>
        /// Parameter values are saved as strings and restored as strings.
        /// </summary>
        private string m_backUpPagePosterOverlap;
        private string m_backUpBorderWidth;
        private string m_backUpBorderDashLength;
        private bool m_backUpAlignmentBorder;
        private IOptionViewModel m_backUpMediaSize;

        #region IPosterViewModel Members

        /// <summary>
        /// Gets whether the border alignment is enabled
        /// </summary>
        public bool IsBorderAlignmentEnabled
        {
            get
            {
                bool ret = true;

                // Alignment is disabled only when the selected option's psk:SheetsPerPage scored
                // property value is "1"; any other value enables it.
                if (SelectedOption.Model.Caps.GetScoredProperty("psk:SheetsPerPage").GetValueElement().Value.Equals("1"))
                {
                    ret = false;
                }
                return ret;
            }
        }

        #endregion

        /// <summary>
        /// Gets or sets the selected option
        /// </summary>
        public override IOptionViewModel SelectedOption
        {
            get
            {
                return base.SelectedOption;
            }
            set
            {
                base.SelectedOption = value;
                // Bindings to IsBorderAlignmentEnabled are notified here because that getter
                // depends on the selected option.
                OnPropertyChanged("IsBorderAlignmentEnabled");
            }
        }

        /// <summary>
        /// Event to be fired when need to close the window
        /// </summary>
        public virtual Action CloseWindowAction
        {
            get;
            set;
        }

        public virtual void CreateBackUp()
        {
            // created a backup for all the properties that we need to restore
            m_backUpPagePosterOverlap = Context.PrintQueueData.Parameters["lorriria:PagePosterOverlap"].Value.ToString();
            m_backUpBorderWidth = Context.PrintQueueData.Parameters["lorriria:PagePosterAlignmentBorderWidth"].Value.ToString();
            m_backUpBorderDashLength = Context.PrintQueueData.Parameters["lorriria:PagePosterAlignmentBorderDashLength"].Value.ToString();

            // Only the On option's toggle state is saved, and it is the only part of the alignment
            // border that is later restored.
            m_backUpAlignmentBorder = SubFeatures["lorriria:AlignmentBorder"].Options["lorriria:On"].IsSelectedToggle;

            m_backUpMediaSize = SubFeatures["lorriria:TargetMediaSize"].SelectedOption;
        }

        /// <summary>
        /// ICommand that restores the backed-up BorderAlignment settings and closes the window
        /// </summary>
        public virtual ICommand CancelBorderAlignmentCommand
        {
            get
            {

                if (m_cancelBorderAlignmentCmd == null)
                {
                    m_cancelBorderAlignmentCmd = new RelayCommand<object>(
                    o =>
                    {
                        Context.PrintQueueData.Parameters["lorriria:PagePosterOverlap"].Value = m_backUpPagePosterOverlap;
                        Context.PrintQueueData.Parameters["lorriria:PagePosterAlignmentBorderWidth"].Value = m_backUpBorderWidth;
                        Context.PrintQueueData.Parameters["lorriria:PagePosterAlignmentBorderDashLength"].Value = m_backUpBorderDashLength;
                        // Media size is restored before the border toggle. The window is closed
                        // only after every value is written, and a null CloseWindowAction skips
                        // the close.
                        SubFeatures["lorriria:TargetMediaSize"].SelectedOption = m_backUpMediaSize;
                        SubFeatures["lorriria:AlignmentBorder"].Options["lorriria:On"].IsSelectedToggle = m_backUpAlignmentBorder;

                        CloseWindowAction?.Invoke();
                    }
                    );
                }
                return m_cancelBorderAlignmentCmd;
            }
        }

        protected override void InitializeConflicts()
        {
            // These two conflicts are added before base.InitializeConflicts runs.
            SubFeatures["lorriria:AlignmentBorder"].Options["lorriria:Off"].
            AddOneWayConflict(new Vallania.Conflicts.Conflict(Context.PrintQueueData.Parameters["lorriria:PagePosterAlignmentBorderWidth"], PrintSchemaConstrainedSetting.PrintTicket));

            SubFeatures["lorriria:AlignmentBorder"].Options["lorriria:Off"].
            AddOneWayConflict(new Vallania.Conflicts.Conflict(Context.PrintQueueData.Parameters["lorriria:PagePosterAlignmentBorderDashLength"], PrintSchemaConstrainedSetting.PrintTicket));

            base.InitializeConflicts();

            //register to conflict when no options are initially in any policy
            if (SubFeatures["lorriria:AlignmentBorder"] != null)
            {
                if (SubFeatures["lorriria:AlignmentBorder"].SelectedOption != null)
                {
                    SubFeatures["lorriria:AlignmentBorder"].SelectedOption.RegisterConflicts();
                }
            }
        }
    }
}
