using Vallania.PrintSchema.Models;
using System;
using System.ComponentModel;
namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// A view model which acts as a multiplexer into another
    /// view model.
    /// </summary>
    public class OptionProxyViewModel : OptionViewModelBase
    {
        /// <summary>
        /// The target model to which all requests will be multiplexed.
        /// </summary>
        private IOptionViewModel m_target;

        /// <summary>
        /// The name that this option will have, instead of the target option's name.
        /// </summary>
        private String m_customName;

        /// <summary>
        /// The display name that this option will have, instead of the target option's display name.
        /// </summary>
        private String m_customDisplayName;

        public override string DisplayName
        {
            get
            {
                return m_customDisplayName ?? m_target.DisplayName;
            }
        }

        public override bool IsValid
        {
            get
            {
                return m_target.IsValid && CurrentConflicts.Count == 0;
            }

            set
            {
                m_target.IsValid = value;
            }
        }

        public override IOptionModel Model
        {
            get
            {
                return m_target.Model;
            }
        }

        public override string Name
        {
            get
            {
                return m_customName ?? m_target.Name;
            }
        }

        public IOptionViewModel Target
        {
            get
            {
                return m_target;
            }
        }

        /// <summary>
        /// Instantiates a new option proxy view model.
        /// </summary>
        /// <param name="parent">The parent view model of this instance, which should be a Feature view model.</param>
        /// <param name="targetOption">The new target option of this view model.</param>
        /// <param name="customName">Indicates the custom name to report for this option.</param>
        /// <param name="customDisplayName">Indicates the custom display name to report for this option.</param>
        public OptionProxyViewModel( IFeatureViewModel parent, IOptionViewModel targetOption, String customName = null, String customDisplayName = null )
        {
            m_customName = customName;
            m_customDisplayName = customDisplayName;

            if ( ( m_target = targetOption ) != null )
            {
                m_target.PropertyChanged += OptionPropertyChangedHandler;
            }

            SetParent(parent);

            if (targetOption != null)
            {
                IconResourceID = targetOption.IconResourceID;
            }
        }

        /// <summary>
        /// Commits the target option view model.
        /// </summary>
        /// <returns>True if all commits succeed; otherwise, False.</returns>
        public override bool Commit(bool committing)
        {
            bool success = base.Commit(committing);

            if (m_target != null & success)
            {
                success = m_target.Commit( committing );
            }

            return success;
        }

        protected override void DisposeResources( bool disposing )
        {
            if ( m_target != null )
            {
                m_target.PropertyChanged -= OptionPropertyChangedHandler;
            }

            base.DisposeResources( disposing );
        }

        protected override void InitializeSettings()
        {
            base.InitializeSettings();

            if ( IsSelected = m_target.IsSelected )
            {
                RegisterConflicts();
            }
        }

        protected override void OnSelected()
        {
            if ( IsSelected )
            {
                m_target.IsSelected = true;
            }

            base.OnSelected();
        }

        protected virtual void OptionPropertyChangedHandler( object sender, PropertyChangedEventArgs args )
        {
            OnPropertyChanged( args.PropertyName );
        }
    }
}
