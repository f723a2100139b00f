/*
 * Limits the N-up page borders feature to its on and off options and makes off the default. Any
 * selection other than off writes fixed border values into the queue's shared parameter table.
 */
namespace Vallania.PrintSchema.ViewModels.NUp
{
    public class NUpBordersFeatureViewModel : FeatureViewModelBase
    {
        public override IOptionViewModel SelectedOption
        {
            get
            {
                return base.SelectedOption;
            }

            set
            {
                base.SelectedOption = value;

                // Any selection other than off sets border width to 0 and dash length to -1 in the
                // queue parameters. Selecting off leaves those parameters as they are.
                if (Options["lorriria:Off"] != value)
                {
                    Context.PrintQueueData.Parameters["lorriria:DocumentNUpPageBorderWidth"].Value = 0;
                    Context.PrintQueueData.Parameters["lorriria:DocumentNUpPageBorderDashLength"].Value = -1;
                }

                // Corner is not off, so the block above also runs for it; this step then sets the
                // border length to 0 as well.
                if (Options["lorriria:Corner"] == value)
                {
                    Context.PrintQueueData.Parameters["lorriria:DocumentNUpPageBorderLength"].Value = 0;
                }
            }
        }

        protected override void InitializeSettings()
        {
            base.InitializeSettings();

            // The name lookup needs Options to already hold the off entry that PopulateOptions
            // adds.
            DefaultOption = Options["lorriria:Off"];
        }

        protected override void PopulateOptions()
        {
            Options = BuildOptionList();

            if (Model != null)
            {
                foreach (Models.IOptionModel model in Model.Options)
                {
                    // Only the on and off models become options; every other option in the model
                    // is skipped.
                    if ((model.Name.Equals("lorriria:On")) || (model.Name.Equals("lorriria:Off")))
                    {
                        Overrides.IViewModelOverrideObjects overrideObjects =
                            Context.PrintQueueData.ViewModelFactory.GetOverrideObjects(Context, model);

                        string imageResId = Context.PrintQueueData.GetImageResourceIDForModel(Context, model, Vallania.DriverProperties.ElementHint.option);

                        IOptionViewModel option = new OptionViewModelBase();
                        // The display name and help text both come from the factory's override
                        // objects for this model.
                        option.Initialize(model, this, null, overrideObjects.DisplayNameObj, Context, overrideObjects.HelpTextObj, imageResId);
                        Options.Add(option);
                    }
                }
            }
        }
    }
}
