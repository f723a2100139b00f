/*
 * Presents a job passcode feature that mirrors its parent feature's options through proxies and
 * edits the pskv11 job passcode string parameter. Selection flows both ways: the parent's
 * PropertyChanged handler copies the parent's choice here, and a guard flag raised while the
 * selection is set here makes the handler ignore the echoed change. Settings setup must run first,
 * since it locates the parameter and reads its length limits. Typed passcodes are then validated
 * as digits of at least the minimum length, and committing with psk:On adds the passcode as a PIN
 * job variable.
 */
using System;
using System.Text.RegularExpressions;
using System.ComponentModel;

namespace Vallania.PrintSchema.ViewModels
{
    public class JobPasscodeViewModel : FeatureViewModelBase
    {
        public IStringParameterViewModel JobPasscodeParam 
        { 
            get
            {
                return this.m_JobPasscodeParam;
            }
            set
            {
                this.m_JobPasscodeParam = value;
                // Copies the new parameter's current value into the cached string without
                // re-running validation. IsValidJobPasscode keeps its previous value until
                // JobPasscodeString is next set.
                this.m_JobPasscodeString = this.m_JobPasscodeParam.Value;
            }
        }

        public bool IsValidJobPasscode
        {
            get
            {
                return this.m_isValidJobPasscode;
            }
            set
            {
                this.m_isValidJobPasscode = value;
                this.OnPropertyChanged("IsValidJobPasscode");
            }
        }

        public virtual string JobPasscodeString
        {
            get
            {
                return this.m_JobPasscodeString;
            }
            set
            {
                // Writes the parameter first, then the cache, then validates the cached value and
                // announces both the validity and the new text.
                this.m_JobPasscodeParam.Value = value;
                this.m_JobPasscodeString = value;
                IsValidJobPasscode = ValidatePasscode();
                this.OnPropertyChanged("JobPasscodeString");
            }
        }

        public override string DisplayName
        {
            get
            {
                // Shows the parent's name because this feature only proxies the parent's options.
                return this.Parent.DisplayName;
            }
        }

        /// <summary>
        /// Determines if selection changes made to the parent feature are ignored
        /// while this feature updates its own selection
        /// </summary>
        public bool IgnoreBaseViewChanges
        {
            get
            {
                return this.m_ignoreBaseViewChanges;
            }
            set
            {
                this.m_ignoreBaseViewChanges = value;
            }
        }

        /// <summary>
        /// True when the job passcode is on
        /// </summary>
        public bool IsJobPasscodeEnabled
        {
            get
            {
                return this.m_isJobPasscodeEnabled;
            }
            set
            {
                if (this.m_isJobPasscodeEnabled != value)
                {
                    this.m_isJobPasscodeEnabled = value;
                    this.OnPropertyChanged("IsJobPasscodeEnabled");
                }
            }
        }

        public override IOptionViewModel SelectedOption
        {
            get
            {
                return base.SelectedOption;
            }
            set
            {
                this.IgnoreBaseViewChanges = true;
                // The flag is raised around the base assignment so that a parent change this may
                // trigger is not fed back here. Enabled means any selection other than psk:Off,
                // including null.
                this.IsJobPasscodeEnabled = (base.SelectedOption = value) != this.Options["psk:Off"];
                this.IgnoreBaseViewChanges = false;
            }
        }

        public override bool Commit(bool committing)
        {
            if (committing)
            {
                // The PIN is added only when committing with psk:On selected, and before the base
                // commit runs.
                if (this.SelectedOption == this.Options["psk:On"])
                {
                    this.AddPinToJobVars();
                }
            }
            return base.Commit(committing);
        }

        /// <summary>
        /// Adds the passcode as the PIN job variable
        /// </summary>
        protected virtual void AddPinToJobVars()
        {
            this.Context.PrintQueueData.AddJobVariable<string>("PIN", this.m_JobPasscodeString, CommonNamespacePrefixEnum.LORRIRIA);
        }

        protected override void DisposeResources(bool disposing)
        {
            // Remove the parent update handler
            if (null != this.Parent)
            {
                // The handler is a method group, so removing it here detaches the same delegate
                // that InitializeSettings added.
                this.Parent.PropertyChanged -= this.ParentPropertyChangedHandler;
            }
            base.DisposeResources(disposing);
        }

        protected override void InitializeSettings()
        {
            base.InitializeSettings();
            this.DefaultOption = this.Options["psk:Off"];
            // Starts from the parent's current selection, matched by the model's qualified name,
            // before the parameter is known.
            this.SelectedOption = this.Options[this.Parent.SelectedOption.Model.QualifiedName];

            // Find the target param we want to get and set
            if (null == this.m_JobPasscodeParam)
            {
                this.m_JobPasscodeParam = GetParam(Constants.Parameters.PSKV11.JobPasscodeString);
                if (null == this.m_JobPasscodeParam)
                    throw new InvalidOperationException("Cannot locate the pskv11:JobPasscodeString Parameter");
            }

            this.m_JobPasscodeString = this.m_JobPasscodeParam.Value;

            this.maxPasscodeLength = this.m_JobPasscodeParam.MaxLength;
            this.minPasscodeLength = this.m_JobPasscodeParam.MinLength;
            // Validity is stored in the field directly, so no change notification is raised during
            // setup.
            this.m_isValidJobPasscode = ValidatePasscode();
            // Listen for updates...
            this.Parent.PropertyChanged += this.ParentPropertyChangedHandler;

            this.Model = null;
        }

        protected override void PopulateOptions()
        {
            this.Options = this.BuildOptionList();
            foreach (IOptionViewModel option in this.Parent.Options)
            {
                this.Options.Add(new OptionProxyViewModel(this, option));
            }
        }

        private bool ValidatePasscode()
        {
            // Requires one or more digits and nothing else, plus the minimum length. With a
            // minimum of 4, '123' and '12a4' fail and '1234' passes; an empty passcode always
            // fails.
            var numbersOnly = new Regex("^[0-9]+$");
            var passcode = JobPasscodeString.ToString();

            if ((passcode.Length < minPasscodeLength) ||
                !numbersOnly.IsMatch(passcode))
            {
                return false;
            }
            return true;
        }

        private IStringParameterViewModel GetParam(string name)
        {
            return this.Context.PrintQueueData.Parameters[name] as IStringParameterViewModel;
        }

        /// <summary>
        /// Handles updating the jobpasscodeParam option selection when updates are made to the parent
        /// jobPasscodeFeature.
        /// </summary>
        /// <param name="sender">Unused, but required by PropertyChanged method of INotifyPropertyChanged</param>
        /// <param name="e">The event arguments from the parent feature</param>
        private void ParentPropertyChangedHandler(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "SelectedOption" && !this.IgnoreBaseViewChanges)
            {
                if (this.Parent.SelectedOption != null)
                {
                    // Parent options are matched here by translated capability name, while
                    // InitializeSettings matches them by qualified name.
                    this.SelectedOption = this.Options[ this.Parent.SelectedOption.Model.Caps.GetTranslatedQName() ];
                }
                else
                {
                    // A cleared parent selection clears this one too. That also sets
                    // IsJobPasscodeEnabled to true, since null differs from the psk:Off option.
                    this.SelectedOption = null;
                }
            }
        }

        private int maxPasscodeLength = 0;
        private int minPasscodeLength = 0;
        private IStringParameterViewModel m_JobPasscodeParam;
        private string m_JobPasscodeString;
        private bool m_isValidJobPasscode = false;
        private bool m_isJobPasscodeEnabled;
        private bool m_ignoreBaseViewChanges;
    }

}
