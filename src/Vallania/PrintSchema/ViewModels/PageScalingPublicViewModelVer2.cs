/*
 * Represents a parent page-scaling feature whose fit-to-page state is derived from its selected
 * option. It builds its sub-features so that the target-media-size child gets the Ver2 view model
 * that reads that state. Every other child becomes a plain FeatureViewModelBase. Each child is
 * initialized with this object as parent and with display text, help text and an icon from the
 * queue data.
 */
namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// A PropertyViewModelBase that represents the lorriria:PageScaling Parent Feature
    /// </summary>
    public class PageScalingPublicViewModelVer2 : PageScaleViewModel
    {
        /// <summary>
        /// Gets or sets the FitToPage boolean property
        /// </summary>
        public override bool FitToPage
        {
            get
            {
                // FitToPage reads true for every option except lorriria:PrintOn. The setter only
                // passes the value to the base class and does not change what this getter returns.
                bool ret = true;

                if (SelectedOption.Name.Equals("lorriria:PrintOn") == true)
                {
                    ret = false;
                }
                return ret;
            }
            set
            {
                base.FitToPage = value;
            }
        }

        /// <summary>
        /// Builds and populates the SubFeatures collection
        /// </summary>
        protected override void PopulateSubFeatures()
        {
            SubFeatures = BuildSubFeaturesList();
            if (Model != null)
            {
                var viewModelFactory = Context.PrintQueueData.ViewModelFactory;
                foreach (var featureModel in Model.SubFeatures)
                {
                    FeatureViewModelBase subFeature;
                    if (featureModel.Name.Equals("lorriria:PageScaling.TargetMediaSize"))
                    {
                        subFeature = new PageScaleMediaSizeViewModelVer2();
                    }
                    else
                    {
                        subFeature = new FeatureViewModelBase();
                    }

                    var overrideObjects = viewModelFactory.GetOverrideObjects(Context, featureModel);

                    var iconId = Context.PrintQueueData.GetImageResourceIDForModel(Context, featureModel, DriverProperties.ElementHint.feature);

                    // Passing this object as parent lets the media-size child change this
                    // feature's selected option.
                    subFeature.Initialize(featureModel, this, null, overrideObjects.DisplayNameObj, Context, overrideObjects.HelpTextObj, iconId);

                    SubFeatures.Add(subFeature);
                }
            }
        }
    }
}
