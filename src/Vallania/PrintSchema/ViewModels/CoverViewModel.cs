/*
 * Adds the cover options' two-way conflicts with sub-features, then runs the base conflict setup.
 * PrintFront, PrintBoth and NoCover conflict with the media-size sub-feature. NoCover also
 * conflicts with the media-type and input-bin sub-features.
 */
using Vallania.Conflicts;

namespace Vallania.PrintSchema.ViewModels
{
    public class CoverViewModel : PaperViewModel
    {
        protected override void InitializeConflicts()
        {
            IFeatureViewModel subFeature = SubFeatures[Constants.Features.LORRIRIA.MediaSize];
            if (Options["lorriria:PrintFront"] != null && subFeature != null)
                subFeature.AddTwoWayConflict(new Conflict(Options["lorriria:PrintFront"], PrintSchemaConstrainedSetting.PrintTicket));

            if (Options["lorriria:PrintBoth"] != null && subFeature != null)
                subFeature.AddTwoWayConflict(new Conflict(Options["lorriria:PrintBoth"], PrintSchemaConstrainedSetting.PrintTicket));

            // The NoCover block reassigns subFeature, so the media-size conflicts have to be added
            // before it.
            if (Options["lorriria:NoCover"] != null)
            {
                if (subFeature != null)
                    subFeature.AddTwoWayConflict(new Conflict(Options["lorriria:NoCover"], PrintSchemaConstrainedSetting.PrintTicket));

                subFeature = SubFeatures[Constants.Features.LORRIRIA.MediaType];
                if (subFeature != null)
                    subFeature.AddTwoWayConflict(new Conflict(Options["lorriria:NoCover"], PrintSchemaConstrainedSetting.PrintTicket));

                subFeature = SubFeatures[Constants.Features.LORRIRIA.InputBin];
                if (subFeature != null)
                    subFeature.AddTwoWayConflict(new Conflict(Options["lorriria:NoCover"], PrintSchemaConstrainedSetting.PrintTicket));
            }

            // Registering the current selection applies the new conflicts to it at once; this is
            // skipped when nothing is selected.
            if (SelectedOption != null)
                SelectedOption.RegisterConflicts();
            base.InitializeConflicts();
        }
    }
}
