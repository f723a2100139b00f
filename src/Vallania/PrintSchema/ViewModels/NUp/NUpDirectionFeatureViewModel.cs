/*
 * Builds the N-up direction options. When the parent feature's selected value is "2", the model's
 * captions are replaced by direction labels from string resources, chosen by page orientation. In
 * landscape only the BottomRight and TopRight models are kept, labelled top and bottom. Otherwise
 * only RightBottom and LeftBottom are kept, labelled left and right. Any other parent value falls
 * back to the base population. Once the queue's table build completes, a handler on the
 * orientation feature rebuilds the list whenever that feature's selection changes while the parent
 * value is "2".
 */
using System;
using System.Linq;

namespace Vallania.PrintSchema.ViewModels.NUp
{
    public class NUpDirectionFeatureViewModel : FeatureViewModelBase
    {
        public virtual void PopulateOptionsAgain()
        {
            // Selection and default are cleared before the option list is reset. Afterwards both
            // take the first entry of Options, and ToList()[0] throws if that list is empty.
            SelectedOption = DefaultOption = null;
            Options = null;
            SelectedOption = DefaultOption = Options.ToList<IOptionViewModel>()[0];
        }

        protected override void InitializeSettings()
        {
            base.InitializeSettings();

            // Starts with RightBottom, which is one of the two entries kept when the orientation
            // is not landscape.
            DefaultOption = Options["psk:RightBottom"];

            // The orientation handler is attached only from inside TableBuildCompleted. Each raise
            // of that event attaches one more handler to the orientation feature.
            Context.PrintQueueData.TableBuildCompleted += delegate(object o, EventArgs e)
            {
                IFeatureViewModel orientationVM = Context.PrintQueueData.Features["psk:PageOrientation"];
                if (orientationVM != null)
                {
                    orientationVM.PropertyChanged += delegate(object oo, System.ComponentModel.PropertyChangedEventArgs ee)
                    {
                        // Only SelectedOption changes on the orientation feature lead to a
                        // rebuild, and only while the parent's selected value is "2".
                        if (ee.PropertyName.Equals("SelectedOption"))
                        {
                            if (Parent.SelectedOption.Value.Equals("2"))
                                PopulateOptionsAgain();
                        }
                    };
                }
            };
        }

        protected override void PopulateOptions()
        {
            // The parent's selection must be non-null and have value "2"; in every other case the
            // base class builds the options.
            if ((Parent.SelectedOption != null) && (Parent.SelectedOption.Value.Equals("2")))
            {
                Options = BuildOptionList();
                IViewModelFactory factory = Context.PrintQueueData.ViewModelFactory;

                if (Model != null)
                {
                    foreach (Models.IOptionModel model in Model.Options)
                    {
                        string imageResId = Context.PrintQueueData.GetImageResourceIDForModel(Context, model, Vallania.DriverProperties.ElementHint.option);
                        // The orientation feature is looked up again for each model. If it is
                        // missing or landscape is not toggled on, the portrait branch below is
                        // used.
                        IFeatureViewModel orientationVM = Context.PrintQueueData.Features["psk:PageOrientation"];
                        // Example: in landscape with models RightBottom, BottomRight and TopRight,
                        // the list becomes BottomRight captioned IDS_TOP and TopRight captioned
                        // IDS_BOTTOM, and RightBottom is dropped.
                        if ((orientationVM != null) && (orientationVM.Options["psk:Landscape"].IsSelectedToggle == true))
                        {
                            if (model.Name.Equals("psk:BottomRight"))
                            {
                                IOptionViewModel newOption = new OptionViewModelBase();
                                Overrides.IViewModelOverrideObjects overrideObjects = factory.GetOverrideObjects(Context, model);
                                // The lookup blocks on .Result. The resource string replaces the
                                // override display name, while the help text still comes from the
                                // override objects.
                                string displayName = this.Context.StringResources.GetStringResourceAsync("IDS_TOP").Result;
                                newOption.Initialize(model, this, null, displayName, Context, overrideObjects.HelpTextObj, imageResId);
                                Options.Add(newOption);
                            }
                            else if (model.Name.Equals("psk:TopRight"))
                            {
                                IOptionViewModel newOption = new OptionViewModelBase();
                                Overrides.IViewModelOverrideObjects overrideObjects = factory.GetOverrideObjects(Context, model);
                                string displayName = this.Context.StringResources.GetStringResourceAsync("IDS_BOTTOM").Result;
                                newOption.Initialize(model, this, null, displayName, Context, overrideObjects.HelpTextObj, imageResId);
                                Options.Add(newOption);
                            }
                        }
                        else if (model.Name.Equals("psk:RightBottom"))
                        {
                            IOptionViewModel newOption = new OptionViewModelBase();
                            Overrides.IViewModelOverrideObjects overrideObjects = factory.GetOverrideObjects(Context, model);
                            string displayName = this.Context.StringResources.GetStringResourceAsync("IDS_LEFT").Result;
                            newOption.Initialize(model, this, null, displayName, Context, overrideObjects.HelpTextObj, imageResId);
                            Options.Add(newOption);
                        }
                        else if (model.Name.Equals("psk:LeftBottom"))
                        {
                            IOptionViewModel newOption = new OptionViewModelBase();
                            Overrides.IViewModelOverrideObjects overrideObjects = factory.GetOverrideObjects(Context, model);
                            string displayName = this.Context.StringResources.GetStringResourceAsync("IDS_RIGHT").Result;
                            newOption.Initialize(model, this, null, displayName, Context, overrideObjects.HelpTextObj, imageResId);
                            Options.Add(newOption);
                        }
                    }
                }
            }
            else
            {
                // Used whenever the parent has no selection or its value is not "2".
                base.PopulateOptions();
            }
        }
    }
}
