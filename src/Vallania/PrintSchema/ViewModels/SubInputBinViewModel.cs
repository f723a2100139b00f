/*
 * Represents an input bin sub-feature that is enabled only when it is valid and offers more than
 * one option. It takes its first selection from the global input bin. When nothing is selected
 * yet, the getter tries psk:PageInputBin, then psk:DocumentInputBin, then the job input bin. It
 * picks the option with the same name, or the first option if none matches, and stores it.
 */
using System.Linq;

namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// A FeatureViewModelBase that represents the SubInputBinViewModel feature
    /// </summary>
    public class SubInputBinViewModel : FeatureViewModelBase
    {
        /// <summary>
        /// Gets if enabled
        /// </summary>
        public bool IsEnabled
        {
            get
            {
                if (IsValid && !IsSingleOptionFeature)
                {
                    return true;
                }
                return false;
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
                    var globalInputBin = Context.PrintQueueData.Features["psk:PageInputBin"] ??
                                         Context.PrintQueueData.Features["psk:DocumentInputBin"] ??
                                         Context.PrintQueueData.Features[Constants.Features.PSK.JobInputBin];
                    var val = globalInputBin.SelectedOption;
                    if (val != null)
                    {
                        selOption = Options.Where(v => v.Name == val.Name).SingleOrDefault();
                    }
                    if (selOption == null)
                    {
                        // This fallback requires at least one option to exist.
                        selOption = Options[0];
                    }
                    base.SelectedOption = selOption;
                }
                return selOption;
            }
            set
            {
                base.SelectedOption = value;
            }
        }

        protected override void OnConflictedStateChanged()
        {
            base.OnConflictedStateChanged();
            // Raised with every conflict-state change so that bindings to IsEnabled are re-read.
            OnPropertyChanged("IsEnabled");
        }
    }
}
