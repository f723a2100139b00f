/*
 * Forces the selected direction to null whenever the parent feature's selected option is displayed
 * as "1"; any other parent choice lets the assigned value through unchanged.
 */
namespace Vallania.PrintSchema.Models.Custom
{
    public class NUpDirectionModel : FeatureModel
    {
        public override IOptionModel SelectedOption
        {
            get
            {
                return base.SelectedOption;
            }
            set
            {
                if (Parent.SelectedOption.DisplayName == "1")
                {
                    base.SelectedOption = null;
                }
                else
                {
                    base.SelectedOption = value;
                }
            }
        }
    }
}
