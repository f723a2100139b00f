using Vallania.PrintSchema.Models;
using System.Collections.Generic;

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
            SubFeatures = BuildSubFeaturesList();
            if (Model != null)
            {
                foreach (var child in Model.SubFeatures)
                {
                    FeatureViewModelBase psvm = null;

                    //Initialize SubFeature according to feature BaseName
                    if (child.BaseName == Constants.Features.MediaType)
                    {
                        psvm = new SubMediaTypeViewModel();
                    }
                    else if (child.BaseName == Constants.Features.MediaSize)
                    {
                        psvm = new SubMediaSizeViewModel();
                        ((SubMediaSizeViewModel)psvm).ResetOnDisable = true;
                    }
                    else if (child.BaseName == Constants.Features.InputBin)
                    {
                        psvm = new SubInputBinViewModel();
                    }
                    else
                    {
                        psvm = new FeatureViewModelBase();
                    }

                    var overrides = Context.PrintQueueData.ViewModelFactory.GetOverrideObjects(Context, child);

                    var iconId = Context.PrintQueueData.GetImageResourceIDForModel(Context, child, DriverProperties.ElementHint.feature);

                    psvm.Initialize(child, this, null, overrides.DisplayNameObj, Context, overrides.HelpTextObj, iconId);

                    BindSubFeatureModificationEvents(psvm);
                    SubFeatures.Add(psvm);
                }
            }
        }
    }
}
