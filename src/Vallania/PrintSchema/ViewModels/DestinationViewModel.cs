/*
 * Builds the option list for a destination feature from the model's options. The option whose
 * translated name is lorriria:PDF gets its own view model type and a localized display name, the
 * lorriria:Device option gets a localized display name, and every other option is left to the
 * factory. Once options exist, the device option becomes the default.
 */
using Vallania.PrintSchema.Models;

namespace Vallania.PrintSchema.ViewModels
{
    // Handle the DestinationToken
    public class DestinationViewModel : FeatureViewModelBase
    {


        /// <summary>
        /// Runs after the base settings setup. When options exist, the lorriria:Device option is
        /// made the default; with no options the default stays as the base set it.
        /// </summary>
        protected override void InitializeSettings()
        {
            base.InitializeSettings();
            if (this.Options != null && this.Options.Count > 0)
            {
                this.DefaultOption = this.Options["lorriria:Device"];
            }
        }

        protected override void PopulateOptions()
        {
            this.Options = this.BuildOptionList();
            IOptionViewModel newOption;
            IViewModelFactory factory = this.Context.PrintQueueData.ViewModelFactory;
            if (this.Model != null)
            {
                foreach (IOptionModel model in this.Model.Options)
                {
                    Overrides.IViewModelOverrideObjects overrideObjects = this.Context.PrintQueueData.ViewModelFactory.GetOverrideObjects(this.Context, model);
                    string imageResourceID = this.Context.PrintQueueData.GetImageResourceIDForModel(
                                    this.Context, 
                                    model,
                                    Vallania.DriverProperties.ElementHint.option);
                    //This item is a PDF destination item
                    if (model.Caps.GetTranslatedQName() == "lorriria:PDF")
                    {
                        newOption = new DestinationPDFViewModel();
                        // The PDF option is initialized directly rather than through the factory.
                        // It takes the SaveToPDF string as its display name and the help text from
                        // the override objects.
                        newOption.Initialize(model, this, null, this.Context.StringResources.GetStringResourceAsync("SaveToPDF").Result, this.Context, overrideObjects.HelpTextObj, imageResourceID);
                    }
                    // if this item is the local PnP device printer, load the 'displayName'
                    else if (model.Caps.GetTranslatedQName() == "lorriria:Device")
                    {
                        newOption = factory.BuildOptionViewModel(this, model, this.Context);
                        // The factory-built option keeps its own setup; only its display name is
                        // replaced afterwards with the PrintToDevice string.
                        newOption.DisplayNameObject = this.Context.StringResources.GetStringResourceAsync("PrintToDevice").Result;
                    }
                    // Some other option that was not given a specialized implementation, so use the default
                    else
                    {
                        newOption = factory.BuildOptionViewModel(this, model, this.Context);
                    }

                    this.Options.Add(newOption);
                }
            }
        }
    }
}
