/*
 * Presents a booklet/binding feature and a duplex feature as one feature with three choices:
 * one-sided, double-sided and booklet. The getter works out the current choice from the two
 * underlying features, and the setter pushes a chosen option down into booklet, duplex, the nested
 * DoubleSides sub-feature and collate. Selected events from the duplex and booklet features call
 * UpdateSelectedOption. That method writes the base selection directly, so outside changes are
 * reflected without running this class's setter again. Options and the DoubleSides sub-feature are
 * built in PopulateOptions and PopulateSubFeatures, and InitializeConflicts links them.
 */
using Vallania.PrintSchema.ViewModels;
using System;
using System.Linq;

namespace Vallania.ALTAVIA.PrintSchema.ViewModels
{
    public class BookletDuplexViewModel : FeatureViewModelBase
    {
        /// <summary>
        /// The getter has side effects: when booklet is active it rewrites the duplex selection to
        /// match DoubleSides. Booklet is checked before duplex, so booklet wins even when duplex
        /// reads one-sided.
        /// </summary>
        public override Vallania.PrintSchema.ViewModels.IOptionViewModel SelectedOption
        {
            get
            {
                if (this.m_BookletFeatureVM.SelectedOption == this.m_BookletFeatureVM.Options["psk:Booklet"])
                {
                    // The edge chosen in the DoubleSides sub-feature is copied into duplex, so
                    // booklet printing follows it; any name other than short edge falls to long
                    // edge.
                    if (this.SubFeatures["vm:DoubleSides"].SelectedOption.Name.Equals("psk:TwoSidedShortEdge"))
                    {
                        this.m_DuplexFeatureVM.SelectedOption = this.m_DuplexFeatureVM.Options["psk:TwoSidedShortEdge"];
                    }
                    else
                    {
                        this.m_DuplexFeatureVM.SelectedOption = this.m_DuplexFeatureVM.Options["psk:TwoSidedLongEdge"];
                    }
                    return this.Options["psk:Booklet"];
                }
                else if (this.m_DuplexFeatureVM.SelectedOption == this.m_DuplexFeatureVM.Options["psk:OneSided"])
                {
                    // Reaching one-sided also forces booklet to None, which keeps the two
                    // underlying features consistent.
                    this.m_BookletFeatureVM.SelectedOption = this.m_BookletFeatureVM.Options["psk:None"];
                    this.m_DuplexFeatureVM.SelectedOption = this.m_DuplexFeatureVM.Options["psk:OneSided"];
                    return this.Options["psk:OneSided"];
                }
                else
                {
                    // Covers duplex on either edge without booklet.
                    return this.Options["vm:DuplexOptionDoubleSided"];
                }
            }
            set
            {
                // With a single option this branch always applies, whatever value was passed, and
                // forces the one-sided state.
                if (base.Options.Count == 1)
                {
                    this.m_BookletFeatureVM.SelectedOption = this.m_BookletFeatureVM.Options["psk:None"];
                    this.SubFeatures["vm:DoubleSides"].SelectedOption = this.SubFeatures["vm:DoubleSides"].Options[0];
                    this.m_DuplexFeatureVM.SelectedOption = this.m_DuplexFeatureVM.Options["psk:OneSided"];

                    // The copies value is compared as the string "1"; with one copy the collate
                    // toggle is cleared.
                    if (this.m_copiesParm.Value.Equals("1"))
                    {
                        this.m_collateFeat.Options["psk:Collated"].IsSelectedToggle = false;
                    }
                }
                else if (value == this.Options["psk:OneSided"])
                {
                    this.m_BookletFeatureVM.SelectedOption = this.m_BookletFeatureVM.Options["psk:None"];
                    this.SubFeatures["vm:DoubleSides"].SelectedOption = this.SubFeatures["vm:DoubleSides"].Options[0];
                    this.m_DuplexFeatureVM.SelectedOption = this.m_DuplexFeatureVM.Options["psk:OneSided"];

                    if (this.m_copiesParm.Value.Equals("1"))
                    {
                        this.m_collateFeat.Options["psk:Collated"].IsSelectedToggle = false;
                    }
                }
                else if (value == this.Options["vm:DuplexOptionDoubleSided"])
                {
                    bool bookletSelected = false;
                    //set booklet to none
                    //check if it was selected so we can set DoubleSides accordingly and we dont want to set selectedoption because then it will call the set method and be recursive basically...Booklet must be disabed when double sided is set
                    if (this.m_BookletFeatureVM.SelectedOption == this.m_BookletFeatureVM.Options["psk:Booklet"])
                    {
                        bookletSelected = true;
                    }
                    this.m_BookletFeatureVM.SelectedOption = this.m_BookletFeatureVM.Options["psk:None"];

                    //set default value and case it was booklet selected then just set it to TSLE
                    if (bookletSelected)
                    {
                        // Leaving booklet for double-sided always lands on long edge rather than
                        // the first DoubleSides option.
                        this.SubFeatures["vm:DoubleSides"].SelectedOption = this.SubFeatures["vm:DoubleSides"].Options["psk:TwoSidedLongEdge"];
                        this.m_DuplexFeatureVM.SelectedOption = this.m_DuplexFeatureVM.Options["psk:TwoSidedLongEdge"];
                    }
                    else
                    {
                        // Duplex is then set to the option whose name equals the DoubleSides
                        // choice; if no name matches, duplex keeps its previous selection.
                        this.SubFeatures["vm:DoubleSides"].SelectedOption = this.SubFeatures["vm:DoubleSides"].Options[0];

                        // now toggle the duplex to match the doublesides...query the list to find the match
                        var filteredOptions = from x in this.m_DuplexFeatureVM.Options
                                              where x.Name.Equals(this.SubFeatures["vm:DoubleSides"].SelectedOption.Name)
                                              select x;
                        if (filteredOptions.Count() > 0)
                        {
                            this.m_DuplexFeatureVM.SelectedOption = filteredOptions.First();
                        }
                    }
                    if (this.m_copiesParm.Value.Equals("1"))
                    {
                        this.m_collateFeat.Options["psk:Collated"].IsSelectedToggle = false;
                    }
                }
                else
                {
                    // Every value not matched above, in practice the booklet proxy, enables
                    // booklet, resets DoubleSides to its first option and forces collate on
                    // regardless of copies.
                    this.m_BookletFeatureVM.SelectedOption = this.m_BookletFeatureVM.Options["psk:Booklet"];
                    this.SubFeatures["vm:DoubleSides"].SelectedOption = this.SubFeatures["vm:DoubleSides"].Options[0];
                    if (this.SubFeatures["vm:DoubleSides"].SelectedOption.Name.Equals("psk:TwoSidedShortEdge"))
                    {
                        this.m_DuplexFeatureVM.SelectedOption = this.m_DuplexFeatureVM.Options["psk:TwoSidedShortEdge"];
                    }
                    else
                    {
                        this.m_DuplexFeatureVM.SelectedOption = this.m_DuplexFeatureVM.Options["psk:TwoSidedLongEdge"];
                    }
                    this.m_collateFeat.Options["psk:Collated"].IsSelectedToggle = true;

                    // Sets the second parameter of the booklet option's model to "0" after booklet
                    // has been selected.
                    this.m_BookletFeatureVM.SelectedOption.Model.Parameters[1].Value = "0";
                }
                // The base selection is stored only after the underlying features have been
                // updated.
                base.SelectedOption = value;
            }
        }

        private IFeatureViewModel m_DuplexFeatureVM;
        private IFeatureViewModel m_BookletFeatureVM;
        private IFeatureViewModel m_collateFeat;
        private IParameterViewModel m_copiesParm;
        private IContext m_context;

        public BookletDuplexViewModel(IContext context)
        {
            this.m_context = context;
            // Underlying features are looked up by name in the queue data; events are hooked only
            // for features that were found.
            this.m_DuplexFeatureVM = context.PrintQueueData.Features["psk:JobDuplexAllDocumentsContiguously"];
            if (this.m_DuplexFeatureVM != null)
            {
                this.m_DuplexFeatureVM.Selected += new System.EventHandler(this.FeatureSelectedHandler);
            }
            
            this.m_BookletFeatureVM = context.PrintQueueData.Features["vm:Binding"];
            if (this.m_BookletFeatureVM != null)
            {
                this.m_BookletFeatureVM.Selected += new System.EventHandler(this.FeatureSelectedHandler);
            }

            // Falls back to the job-level collate feature when the document-level one is absent.
            this.m_collateFeat = context.PrintQueueData.Features["psk:DocumentCollate"];
            if (this.m_collateFeat == null)
            {
                this.m_collateFeat = context.PrintQueueData.Features["psk:JobCollateAllDocuments"];
            }
            this.m_copiesParm = context.PrintQueueData.Parameters["psk:JobCopiesAllDocuments"];
        }

        /// <summary>
        /// Removing a freshly created delegate works because C# delegates compare equal by target
        /// and method. Clearing the fields and the base selection drops references to the
        /// underlying features.
        /// </summary>
        protected override void DisposeResources(bool disposing)
        {
            base.DisposeResources(disposing);
            if (this.m_BookletFeatureVM != null)
            {
                this.m_BookletFeatureVM.Selected -= new System.EventHandler(this.FeatureSelectedHandler);
            }
            if (this.m_DuplexFeatureVM != null)
            {
                this.m_DuplexFeatureVM.Selected -= new System.EventHandler(this.FeatureSelectedHandler);
            }
            this.m_BookletFeatureVM = null;
            this.m_DuplexFeatureVM = null;
            base.m_selectedOption = null;
        }

        /// <summary>
        /// Any Selected event from booklet or duplex resynchronises this feature's selection.
        /// </summary>
        protected virtual void FeatureSelectedHandler(object sender, System.EventArgs args)
        {
            this.UpdateSelectedOption();
        }

        protected override void InitializeConflicts()
        {
            // Each option except double-sided gets a two-way print ticket conflict with the
            // DoubleSides sub-feature, which ties that sub-feature to the double-sided choice.
            Vallania.PrintSchema.ViewModels.IFeatureViewModel nested_doublesides = this.SubFeatures["vm:DoubleSides"];
            foreach (Vallania.PrintSchema.ViewModels.IOptionViewModel option in base.Options.Where((v) => { return !v.Name.Equals("vm:DuplexOptionDoubleSided"); }).ToList())
            {
                nested_doublesides.AddTwoWayConflict(new Vallania.Conflicts.Conflict(option, Vallania.PrintSchema.PrintSchemaConstrainedSetting.PrintTicket));
            }
            base.InitializeConflicts();
            // If the duplex feature's long edge option is invalid, this feature is forced to
            // one-sided and marked in conflict with device settings.
            if (!this.m_DuplexFeatureVM.Options["psk:TwoSidedLongEdge"].IsValid)
            {
                this.SelectedOption = base.Options["psk:OneSided"];
                this.AddTwoWayConflict(new Vallania.Conflicts.Conflict(this, Vallania.PrintSchema.PrintSchemaConstrainedSetting.DeviceSettings));
            }
        }

        protected override void PopulateOptions()
        {
            // Options are added in the order one-sided, double-sided, booklet, and later lookups
            // are by name.
            base.Options = BuildOptionList();

            Vallania.PrintSchema.ViewModels.IFeatureViewModel pageOrientation = this.m_context.PrintQueueData.Features["psk:PageOrientation"];

            // One-sided is a proxy over the duplex feature's own option; its icon provider takes
            // page orientation into account.
            var opt = new OptionProxyViewModel(this, this.m_DuplexFeatureVM.Options["psk:OneSided"], null, null);
            opt.IconResourceIDObject = new IconResourceIDProvider(this.m_context, opt, pageOrientation, null, IconResourceIDProvider.GetFeatureSelectedOptionKey, null);

            base.Options.Add(opt);

            // Blocks on the asynchronous string lookup to get the display text synchronously.
            string displayString = this.m_context.StringResources.GetStringResourceAsync("IDS_Duplex_Double_Sides").Result;
            OptionViewModelBase opt2 = new OptionViewModelBase();
            // Double-sided is a standalone option not backed by either underlying feature; the
            // setter maps it onto duplex through DoubleSides.
            opt2.Initialize(null, this, "vm:DuplexOptionDoubleSided", displayString, this.m_context, null);
            opt2.IconResourceIDObject = new IconResourceIDProvider(this.m_context, opt2, pageOrientation, null, IconResourceIDProvider.GetFeatureSelectedOptionKey, null);
            base.Options.Add(opt2);

            // Create and add options for each of our booklet options
            opt = new OptionProxyViewModel(this, this.m_BookletFeatureVM.Options["psk:Booklet"], null, null);
            opt.IconResourceIDObject = new IconResourceIDProvider(this.m_context, opt, pageOrientation, null, IconResourceIDProvider.GetFeatureSelectedOptionKey, null);
            base.Options.Add(opt);
        }

        protected override void PopulateSubFeatures()
        {
            base.SubFeatures = BuildSubFeaturesList();

            // The nested DoubleSides sub-feature holds the edge choice that the setter and getter
            // copy into duplex.
            var subFeature = new DoubleSidesViewModel(base.Context);
            subFeature.Initialize(null, this, "vm:DoubleSides", null, base.Context, null);
            BindSubFeatureModificationEvents(subFeature);
            base.SubFeatures.Add(subFeature);
        }

        /// <summary>
        /// Uses the same precedence as the getter but assigns base.SelectedOption, so the
        /// underlying features are not rewritten and the event handlers do not loop back into the
        /// setter.
        /// </summary>
        protected void UpdateSelectedOption()
        {
            if (this.m_BookletFeatureVM.SelectedOption == this.m_BookletFeatureVM.Options["psk:Booklet"])
            {
                base.SelectedOption = base.Options["psk:Booklet"];
            }
            else if(this.m_DuplexFeatureVM.SelectedOption == this.m_DuplexFeatureVM.Options["psk:OneSided"])
            {
                base.SelectedOption = base.Options["psk:OneSided"];
            }
            else
            {
                base.SelectedOption = base.Options["vm:DuplexOptionDoubleSided"];
            }
        }
    }
}
