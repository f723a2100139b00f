/*
 * Extends the page-scaling feature so one auto on/off flag can drive it, and gives its
 * target-media-size sub-features the view model that recomputes the scale. IsAutoSelected maps
 * onto three options. Every change of selection raises a change notice for it, including changes
 * the sub-feature makes through its Parent. PopulateSubFeatures builds the sub-feature list from
 * the model and then forces the scale-offset alignment to top-left.
 */
using Vallania.PrintSchema.Models;
using Vallania.PrintSchema.ViewModels;
using Vallania.Overrides;

namespace Vallania.ALTAVIA.PrintSchema.ViewModels
{
    public class PageScaleViewModelALTAVIA : FeatureViewModelBase
    {
        public bool IsAutoSelected
        {
            get
            {
                // Auto means either psk:None or the fit-to-page option is selected; any other
                // option, such as psk:CustomSquare, reads as manual.
                if ((Options["psk:None"].IsSelected == true) ||
                    (Options["lorriria:FitApplicationImageableSizeToPageImageableSize"].IsSelected == true))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            set
            {
                if (value == true)
                {
                    // Turning auto on picks the mode from the target size. Using the page media
                    // size needs no scaling, so it selects psk:None with scale 100; any other
                    // target size uses the fit option.
                    if (this.SubFeatures["lorriria:TargetMediaSize"].Options["lorriria:UsePageMediaSize"].IsSelected == true)
                    {
                        this.SelectedOption = this.Options["psk:None"];
                        Context.PrintQueueData.Parameters["psk:PageScalingScale"].Value = 100;
                    }
                    else
                    {
                        this.SelectedOption = this.Options ["lorriria:FitApplicationImageableSizeToPageImageableSize"];
                    }
                }
                else
                {
                    this.SelectedOption = this.Options["psk:CustomSquare"];                    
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
                base.SelectedOption = value;
                OnPropertyChanged("IsAutoSelected");
            }
        }

        protected override void PopulateSubFeatures()
        {
            this.SubFeatures = this.BuildSubFeaturesList();
            if (Model != null)
                {
                // Populate the SubFeatures collections
                IViewModelFactory factory = this.Context.PrintQueueData.ViewModelFactory;
                foreach (IFeatureModel subFeatureModel in Model.SubFeatures)
                {
                    FeatureViewModelBase featureViewModel;
                    // Both the qualified and the short name of the target-media-size sub-feature
                    // get the class whose selection setter updates this feature; this object is
                    // passed as the parent in Initialize below.
                    if (subFeatureModel.Name.Equals("lorriria:PageScaling.TargetMediaSize") ||
                        subFeatureModel.Name.Equals("lorriria:TargetMediaSize"))
                    {
                            featureViewModel = new PageScaleMediaSizeViewModelALTAVIA();
                    }
                    else
                    {
                        featureViewModel = new FeatureViewModelBase();
                    }

                    IViewModelOverrideObjects overrideObjects = factory.GetOverrideObjects(Context, subFeatureModel);
                    string resourceId = Context.PrintQueueData.GetImageResourceIDForModel(Context, subFeatureModel);
                        featureViewModel.Initialize(subFeatureModel, this, name: null, displayNameObj: overrideObjects.DisplayNameObj, context: Context, helpTextObj: overrideObjects.HelpTextObj, iconId: resourceId);

                    BindSubFeatureModificationEvents(featureViewModel);
                    SubFeatures.Add(featureViewModel);
                    }

                // The alignment is reached through the queue's psk:PageScaling feature rather than
                // this list, and it is set on the model directly each time population runs with a
                // Model.
                var alignmentViewModel = Context.PrintQueueData.Features["psk:PageScaling"].SubFeatures["psk:ScaleOffsetAlignment"];
                alignmentViewModel.Model.SelectedOption = alignmentViewModel.Model.Options["psk:TopLeft"];
           
            }
        }
    }
}
