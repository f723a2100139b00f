/*
 * Registers conflict rules for a page-scaling feature so that related settings are disabled where
 * they cannot apply. Each rule is a one-way conflict from an option of this feature to a
 * sub-feature or a queue parameter, constrained in the print ticket. The rules are added after the
 * base class sets up its own conflicts. Each group is skipped when the option or parameter it
 * needs is absent from the queue data.
 */
using Vallania.Conflicts;
using System.Linq;

namespace Vallania.PrintSchema.ViewModels
{
    public class PageScale5ViewModel : FeatureViewModelBase
    {
        protected override void InitializeConflicts()
        {
            base.InitializeConflicts();

            //------------------------------------
            // Scaling should be disabled
            // if scaling is set on to None.
            //------------------------------------

            if (Options["lorriria:None"] != null)
            {
                Options["lorriria:None"].AddOneWayConflict(
                        new Vallania.Conflicts.Conflict(
                                                SubFeatures["lorriria:ScaleOffsetAlignment"],
                                                PrintSchemaConstrainedSetting.PrintTicket));
            }

            // Width and height are added as a pair, and only when both parameters exist. Every
            // option other than lorriria:Custom then conflicts with them, so they stay usable only
            // while Custom is selected.
            if (Context.PrintQueueData.Parameters["lorriria:PageScalingScaleWidth5"] != null &&
                Context.PrintQueueData.Parameters["lorriria:PageScalingScaleHeight5"] != null)
            {
                var nonCustomOptions = from x in Options where !x.Name.Equals("lorriria:Custom") select x;
                foreach (IConflictable option in nonCustomOptions)
                {
                    option.AddOneWayConflict((new Vallania.Conflicts.Conflict(
                            Context.PrintQueueData.Parameters["lorriria:PageScalingScaleWidth5"],
                            PrintSchemaConstrainedSetting.PrintTicket)));

                    option.AddOneWayConflict((new Vallania.Conflicts.Conflict(
                            Context.PrintQueueData.Parameters["lorriria:PageScalingScaleHeight5"],
                            PrintSchemaConstrainedSetting.PrintTicket)));
                }
            }

            if (Context.PrintQueueData.Parameters["lorriria:PageScalingScale5"] != null)
            {
                // Likewise, the single scale parameter stays usable only while
                // lorriria:CustomSquare is selected, because every other option conflicts with it.
                var nonCustomSquareOptions = from x in Options where !x.Name.Equals("lorriria:CustomSquare") select x;
                foreach (IConflictable option in nonCustomSquareOptions)
                {
                    option.AddOneWayConflict((new Vallania.Conflicts.Conflict(
                            Context.PrintQueueData.Parameters["lorriria:PageScalingScale5"],
                            PrintSchemaConstrainedSetting.PrintTicket)));
                }
            }
        }
    }
}
