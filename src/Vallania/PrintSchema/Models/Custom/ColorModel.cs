namespace Vallania.PrintSchema.Models.Custom
{
    public class ColorModel : FeatureModel
    {
        /// <summary>
        /// Override for color, to always default to the first color option, even if
        /// a valid option is not present.
        /// </summary>
        public override IOptionModel SelectedOption
        {
            get
            {
                if (null == UserTicket)
                {
                    if (Options.Count == 1)
                    {
                        return Options[0];
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return base.SelectedOption;
                }
            }

            set
            {
                base.SelectedOption = value;
            }
        }
    }
}
