/*
 * Represents a media type sub-feature that is enabled only when it is valid and has more than one
 * option, and whose first selection follows the page media type feature. When nothing is selected,
 * the getter picks the option whose model qualified name matches the page media type's selection.
 * It falls back to the first option and stores the result.
 */
using System.Linq;

namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// A FeatureViewModelBase that represents the SubMediaTypeViewModel feature
    /// </summary>
    public class SubMediaTypeViewModel : FeatureViewModelBase
    {

        /// <summary>
        /// Gets if it is enabled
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
                    var val = Context.PrintQueueData.Features[Constants.Features.PSK.PageMediaType].SelectedOption;
                    if (val != null)
                    {
                        // Matching is by model qualified name, unlike the input bin sub-feature,
                        // which matches by name.
                        selOption = Options.Where(v => v.Model.QualifiedName ==
                                                       val.Model.QualifiedName).SingleOrDefault();
                    }
                    if (selOption == null)
                    {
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
            // Announced on each conflict-state change so that IsEnabled bindings refresh.
            OnPropertyChanged("IsEnabled");
        }
    }
}
