/*
 * Adds the interleaves feature's conflicts on top of the paper feature's. Its MediaSize
 * sub-feature conflicts both ways with the DuplicateInterleaves and NoInterleaves options, and its
 * MediaType and InputBin sub-features conflict with NoInterleaves. Each conflict is added only
 * when its sub-feature exists.
 */
namespace Vallania.PrintSchema.ViewModels
{
    public class InterleavesViewModel : PaperViewModel
    {
        protected override void InitializeConflicts()
        {
            IFeatureViewModel subFeature;
            if ((subFeature = base.SubFeatures[Constants.Features.LORRIRIA.MediaSize]) != null)
            {
                subFeature.AddTwoWayConflict(new Conflicts.Conflict(Options["lorriria:DuplicateInterleaves"], PrintSchemaConstrainedSetting.PrintTicket));
                subFeature.AddTwoWayConflict(new Conflicts.Conflict(Options["lorriria:NoInterleaves"], PrintSchemaConstrainedSetting.PrintTicket));
            }
            if ((subFeature = base.SubFeatures[Constants.Features.LORRIRIA.MediaType]) != null)
            {
                subFeature.AddTwoWayConflict(new Conflicts.Conflict(Options["lorriria:NoInterleaves"], PrintSchemaConstrainedSetting.PrintTicket));
            }
            if ((subFeature = base.SubFeatures[Constants.Features.LORRIRIA.InputBin]) != null)
            {
                subFeature.AddTwoWayConflict(new Conflicts.Conflict(Options["lorriria:NoInterleaves"], PrintSchemaConstrainedSetting.PrintTicket));
            }

            // The current selection is registered against the new conflicts before the base class
            // adds its own.
            if (this.SelectedOption != null)
            {
                this.SelectedOption.RegisterConflicts();
            }
            base.InitializeConflicts();
        }
    }
}
