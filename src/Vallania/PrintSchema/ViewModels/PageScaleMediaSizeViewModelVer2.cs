/*
 * Overrides how the target-media-size sub-feature stores its selected option. Picking any size
 * other than lorriria:UsePageMediaSize also moves the parent feature to its fit-to-page option,
 * but only when the parent is a PageScalingPublicViewModelVer2 whose FitToPage is true.
 */
namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// A FeatureViewModelBase that represents the lorriria:PageScaling.TargetMediaSize feature
    /// </summary>
    public class PageScaleMediaSizeViewModelVer2 : PageScaleMediaSizeViewModel
    {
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
                if (Parent != null)
                {
                    if (value != Options["lorriria:UsePageMediaSize"])
                    {
                        PageScalingPublicViewModelVer2 pageScalingPublicVM = Parent as PageScalingPublicViewModelVer2;
                        if (pageScalingPublicVM != null)
                        {
                            if (pageScalingPublicVM.FitToPage == true)
                            {
                                Parent.SelectedOption = Parent.Options["lorriria:FitApplicationImageableSizeToPageImageableSize"];
                            }
                        }

                    }
                }

                // The parent is updated first, and this feature's own option is stored last,
                // whatever the parent check found.
                base.SelectedOption = value;
            }
        }
    }
}
