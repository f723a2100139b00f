using System.Linq;

using Vallania.Conflicts;
using Vallania.DriverProperties;
using Vallania.PrintSchema.Models;
using Vallania.Overrides;


namespace Vallania.PrintSchema.ViewModels.NUp
{
    /// <summary>
    /// Represents the View Model object of type psk:NUp.
    /// </summary>
    public class NUpFeatureViewModel : FeatureViewModelBase
    {
        private IFeatureViewModel m_nupRepeat;

        /// <summary>
        /// Gets this View Model's 'Repeat' sub-feature.
        /// </summary>
        public IFeatureViewModel NUpRepeat
        {
            get { return m_nupRepeat ?? (m_nupRepeat = SubFeatures[Constants.Features.LORRIRIA.RepeatMode]); }
        }

        /// <summary>
        /// Specialized behavior for specifying Repeat due to commercial document.
        /// </summary>
        public override IOptionViewModel SelectedOption
        {
            get
            {
                return base.SelectedOption;
            }
            set
            {
                var oldValue = m_selectedOption;
                var newValue = value;

                if (newValue != null && newValue.Value.Equals("1"))
                {
                    // We explicitly turn off border if user selects 1-Up feature.
                    var borderVM = SubFeatures[Constants.Features.LORRIRIA.NUpBorders];
                    if (borderVM != null)
                    {
                        borderVM.Options["lorriria:Off"].IsSelected = true;
                    }
                    // We also explicitly turn off repeat mode in order to be comply
                    // with our settings hierarchty as well as the UI.
                    var repeatVM = SubFeatures[Constants.Features.LORRIRIA.RepeatMode];
                    if (repeatVM != null)
                    {
                        repeatVM.Options["lorriria:On"].IsSelectedToggle = false;
                    }
                }

                // If the newValue is not null, simply assign it.  We've clicked on a legitimate
                // value as opposed to using code to deselect the old value.
                base.SelectedOption = value;

                if (newValue != null)
                {
                    var subFeature = SubFeatures["psk:PresentationDirection"]
                        as NUpDirectionFeatureViewModel;
                    if ( subFeature != null && oldValue != null )
                    {
                        if ( (newValue.Value.Equals( "2" ) &&
                             !oldValue.Value.Equals( "2" )) ||
                            (!newValue.Value.Equals("2") &&
                             oldValue.Value.Equals("2")) )
                        {
                            subFeature.PopulateOptionsAgain();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Should inheritors override this method for initializing conflicts upon loading the UI,
        /// it is required that any sub-features, options, or other items, be "registered" so that
        /// they are allowed to perform their own conflicts.
        /// </summary>
        protected override void InitializeConflicts()
        {
            // If adding a new option in the future, Print Ticket will need to be added as a Conflicted
            // Setting type, so fill it in here
            var nupOneUp = Options.Where(v => v.Value.ToString() == "1").SingleOrDefault();
            var presentationDirectionVM = SubFeatures[Constants.Features.PSK.PresentationDirection];
            var nupBordersVM = SubFeatures[Constants.Features.LORRIRIA.NUpBorders];
            var repeatVM = SubFeatures[Constants.Features.LORRIRIA.RepeatMode];
            if (presentationDirectionVM != null)
            {
                presentationDirectionVM.AddTwoWayConflict(new Conflict(nupOneUp, PrintSchemaConstrainedSetting.PrintTicket));
            }
            if (nupBordersVM != null)
            {
                nupBordersVM.AddTwoWayConflict(new Conflict(nupOneUp, PrintSchemaConstrainedSetting.PrintTicket));
            }
            if (repeatVM != null)
            {
                repeatVM.AddTwoWayConflict(new Conflict(nupOneUp, PrintSchemaConstrainedSetting.PrintTicket));
                if (presentationDirectionVM != null)
                {
                    repeatVM.Options["lorriria:On"]?.AddOneWayConflict(new Conflict(presentationDirectionVM, PrintSchemaConstrainedSetting.PrintTicket));
                }
            }

            if (SelectedOption != null)
            {
                SelectedOption.RegisterConflicts();
            }

            base.InitializeConflicts();
        }

        /// <summary>
        /// Override the virtual to set this vm's DefaultOption.
        /// </summary>
        protected override void InitializeSettings()
        {
            base.InitializeSettings();

            DefaultOption = Options.Where(v => v.Value.ToString() == "1").SingleOrDefault();
        }

        /// <summary>
        /// Populates the Options collection by iterating over the set of options in its
        /// associated model and building a View Model object for each.
        /// </summary>
        protected override void PopulateOptions()
        {
            Options = BuildOptionList();

            if (Model != null)
            {
                foreach (IOptionModel optionModel in Model.Options)
                {
                    var nupOptionVM = new NUpOptionViewModel();
                    IViewModelOverrideObjects vmOverride =
                        Context.PrintQueueData.ViewModelFactory.GetOverrideObjects(Context, optionModel);

                    string imageResourceID = this.Context.PrintQueueData.GetImageResourceIDForValue(
                        this.Context,
                        PrintSchemaXElementExtension
                            .GetScoredProperty(optionModel.Caps,
                            "psk:PagesPerSheet")
                            .GetValueString(),
                            ElementHint.option);

                    nupOptionVM.Initialize(optionModel, this, null, vmOverride.DisplayNameObj, Context, vmOverride.HelpTextObj, imageResourceID);
                    Options.Add(nupOptionVM);
                }
            }
        }

        /// <summary>
        /// Does not call the base method on purpose since psk:NUp doesn't use base behavior.
        /// Populates the SubFeatures StringIndexedDictionary by iterating over the set
        /// of sub-features in its associated model and building a View Model
        /// object for each.
        /// </summary>
        /// <remarks>
        /// For psk:NUp, all sub-features are required - meaning they're treated as a 'normal' instead of
        /// 'advanced' features.
        /// </remarks>
        protected override void PopulateSubFeatures()
        {
            SubFeatures = BuildSubFeaturesList();

            if (Model != null)
            {
                foreach (IFeatureModel featureModel in Model.SubFeatures)
                {
                    IFeatureViewModel featureVM = null;
                    if (featureModel.BaseName == Constants.Features.PresentationDirection)
                    {
                        featureVM = new NUpDirectionFeatureViewModel();
                    }
                    else if (featureModel.BaseName == Constants.Features.NUpBorders)
                    {
                        featureVM = new NUpBordersFeatureViewModel();
                    }
                    else
                    {
                        featureVM = new FeatureViewModelBase();
                    }
                    IViewModelOverrideObjects vmOverride =
                        Context.PrintQueueData.ViewModelFactory.GetOverrideObjects(Context, featureModel);
                    string imageResourceID = Context.PrintQueueData.GetImageResourceIDForModel(Context, featureModel, ElementHint.feature);
                    featureVM.Initialize(featureModel, this, null, vmOverride.DisplayNameObj, Context, vmOverride.HelpTextObj, imageResourceID);
                    BindSubFeatureModificationEvents(featureVM);
                    SubFeatures.Add(featureVM);
                }
            }
        }
    }
}
