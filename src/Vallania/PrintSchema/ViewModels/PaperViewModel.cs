/*
 * Builds the sub-features of a paper parent feature, choosing a view model by each child's base
 * name. Media type, media size and input bin each get their own class, and any other child gets a
 * plain FeatureViewModelBase. Each child is initialized with this object as parent, display and
 * help text from the factory's overrides, and an icon ID. It is then bound to modification events
 * and added to the list.
 */
namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// A FeatureViewModelBase that represents the Paper LORRIRIA Parent Feature
    /// </summary>
    public class PaperViewModel : FeatureViewModelBase
    {
        /// <summary>
        /// Builds and populates the SubFeatures List
        /// </summary>
        protected override void PopulateSubFeatures()
        {
            // The list is rebuilt on each call, and no children are added when there is no model.
            SubFeatures = BuildSubFeaturesList();
            if (Model != null)
            {
                foreach (var child in Model.SubFeatures)
                {
                    FeatureViewModelBase subFeature = null;

                    //Initialize SubFeature according to feature BaseName
                    if (child.BaseName == Constants.Features.MediaType)
                    {
                        subFeature = new SubMediaTypeViewModel();
                    }
                    else if (child.BaseName == Constants.Features.MediaSize)
                    {
                        subFeature = new SubMediaSizeViewModel();
                        ((SubMediaSizeViewModel)subFeature).ResetOnDisable = true;
                    }
                    else if (child.BaseName == Constants.Features.InputBin)
                    {
                        subFeature = new SubInputBinViewModel();
                    }
                    else
                    {
                        subFeature = new FeatureViewModelBase();
                    }

                    var overrides = Context.PrintQueueData.ViewModelFactory.GetOverrideObjects(Context, child);

                    var iconId = Context.PrintQueueData.GetImageResourceIDForModel(Context, child, DriverProperties.ElementHint.feature);

                    subFeature.Initialize(child, this, null, overrides.DisplayNameObj, Context, overrides.HelpTextObj, iconId);

                    BindSubFeatureModificationEvents(subFeature);
                    SubFeatures.Add(subFeature);
                }
            }
        }
    }
}
