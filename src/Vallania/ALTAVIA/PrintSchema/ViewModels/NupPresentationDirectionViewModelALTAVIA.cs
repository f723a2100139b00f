/*
 * Supplies the option list and selection logic for the N-up presentation direction feature of a
 * print ticket. The layout depends on the N-up combination value and on whether landscape page
 * orientation is selected. PopulateOptions rebuilds Options as either two labelled entries or four
 * image-only entries, each in a fixed order that the orientation handler relies on when it picks a
 * position. When the page orientation selection changes, the handler maps the current direction
 * name to that position, stores it in currSelIndex, raises isOrientationChange and assigns
 * SelectedOption, so the overridden setter substitutes the entry at that position. The setter
 * keeps IsSelected, the underlying model and IsModified in step, while DirtySelectedOption holds a
 * separate, lazily seeded choice.
 */
namespace Vallania.ALTAVIA.PrintSchema.ViewModels
{
    using Vallania.DriverProperties;
    using Vallania.PrintSchema.ViewModels;
    using Vallania.PrintSchema.ViewModels.NUp;

    /// <summary>
    /// The NUpPresentationDirectionViewModel is variant on the OptionFeatureViewModelBase where each
    /// option contains a image which represents the direction of the text.
    /// </summary>
    public class NupPresentationDirectionViewModelALTAVIA : NUpDirectionFeatureViewModel
    {
        /// <summary>
        /// Stores the initial selected option for which the feature is open in Print Ticket.
        /// </summary>
        private IOptionViewModel m_DirtySelectedOption;

        /// <summary>
        /// Stores the selected Option recently before reinitilizing the details of option collection.
        /// </summary>
        private IOptionViewModel m_initialOption;

        /// <summary>
        /// Whether select options changed
        /// </summary>
        private bool isSelectOptionChange = false;

        /// <summary>
        /// Whether orientation changed
        /// </summary>
        private bool isOrientationChange = false;

        /// <summary>
        /// Current selected optionmodel index.
        /// </summary>
        private int currSelIndex = 0;

        /// <summary>
        /// Initializes a new instance of the NupPresentationDirectionViewModel class
        /// </summary>
        public NupPresentationDirectionViewModelALTAVIA(IContext context)
        {

            // The direction list and its images depend on page orientation, so the constructor
            // subscribes to that feature's changes. When the queue yields no PageOrientation
            // feature, no handler is attached and orientation changes never re-pick the direction.
            IFeatureViewModel orientation = context.PrintQueueData.Features["psk:PageOrientation"];
            if (orientation != null)
            {
                orientation.PropertyChanged += orientation_PropertyChanged;
            }
        }

        /// <summary>
        /// Re-picks the presentation direction after the page orientation selection changes,
        /// keeping the same position in the option list rather than the same direction name. The
        /// flags are set on this instance, but the assignment goes to the sub feature found under
        /// the DocumentNUp combination; when that sub feature is this object, the setter below
        /// reads the currSelIndex just stored here.
        /// </summary>
        private void orientation_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Other property notifications from the orientation feature, such as IsValid or
            // IsModified, are ignored.
            if (e.PropertyName.Equals("SelectedOption"))
            {

                // The as-cast gives null when DocumentNUp is missing or of another type, and then
                // the handler does nothing.
                CombinationViewModelALTAVIA combinationFeature = Context.PrintQueueData.Features["psk:DocumentNUp"] as CombinationViewModelALTAVIA;

                if (combinationFeature != null)
                {
                    // The code below assumes this lookup yields a
                    // NupPresentationDirectionViewModelALTAVIA, because it reads
                    // subfeature.SelectedOption without checking subfeature itself.
                    NupPresentationDirectionViewModelALTAVIA subfeature = combinationFeature.SubFeatures["psk:PresentationDirection"] as NupPresentationDirectionViewModelALTAVIA;

                    // With the combination value "2", PopulateOptions builds two entries:
                    // [BottomRight, TopRight] in landscape, or [RightBottom, LeftBottom]
                    // otherwise. So TopRight or LeftBottom means the second entry was chosen, and
                    // any other name means the first.
                    if (combinationFeature.SelectedOption.Value.Equals("2"))
                    {
                        if (subfeature.SelectedOption != null)
                        {
                            // Worked example: in portrait the user picked LeftBottom (shown as the
                            // second entry). After switching to landscape, index 1 selects the
                            // second entry of the current list, which is TopRight once the list
                            // has been rebuilt for landscape.
                            if (subfeature.SelectedOption.Name.Equals("psk:TopRight") || subfeature.SelectedOption.Name.Equals("psk:LeftBottom"))
                            {
                                this.currSelIndex = 1;
                            }
                            else
                            {
                                this.currSelIndex = 0;
                            }

                            // The flag must be set before the assignment, because the
                            // SelectedOption setter replaces any non-null value with
                            // Options[currSelIndex] only while it is true.
                            this.isOrientationChange = true;
                            // Needs Options to hold at least currSelIndex + 1 entries; a two-entry
                            // list indexed with 2 or 3 would throw.
                            subfeature.SelectedOption = subfeature.Options[currSelIndex];
                        }
                    }
                    else if (subfeature.SelectedOption != null)
                    {
                        // Every four-entry branch of PopulateOptions adds RightBottom, LeftBottom,
                        // BottomRight, BottomLeft in that order, so these indexes are the list
                        // positions of those names. For example, BottomRight maps to 2 and
                        // RightBottom, or any unmatched name, maps to 0.
                        if (subfeature.SelectedOption.Name.Equals("psk:BottomLeft"))
                        {
                            this.currSelIndex = 3;
                        }
                        else if (subfeature.SelectedOption.Name.Equals("psk:BottomRight"))
                        {
                            this.currSelIndex = 2;
                        }
                        else if (subfeature.SelectedOption.Name.Equals("psk:LeftBottom"))
                        {
                            this.currSelIndex = 1;
                        }
                        else
                        {
                            this.currSelIndex = 0;
                        }

                        // Same order as the two-entry case: raise the flag first so the setter
                        // substitutes the entry at the stored position.
                        this.isOrientationChange = true;
                        subfeature.SelectedOption = subfeature.Options[currSelIndex];
                    }
                }
            }
        }

        /// <summary>
        /// Holds a choice kept apart from SelectedOption. On first read it is seeded from
        /// SelectedOption when that option is in Options, otherwise from Options[0]. It stays null
        /// while Options is null or empty. After seeding, it does not follow later changes to
        /// SelectedOption.
        /// </summary>
        public IOptionViewModel DirtySelectedOption
        {
            get
            {
                // Seeding happens only once: a non-null stored value skips this block even if
                // Options has since been rebuilt with new option objects.
                if (this.m_DirtySelectedOption == null && this.Options != null && this.Options.Count != 0)
                {
                    if (this.SelectedOption != null && this.Options.Contains(this.SelectedOption))
                    {
                        this.m_DirtySelectedOption = this.SelectedOption;
                    }
                    else
                    {
                        this.m_DirtySelectedOption = this.Options[0];
                    }
                }

                return this.m_DirtySelectedOption;
            }

            set
            {
                // Null and the current value are both ignored, so once set, the value cannot be
                // cleared through this setter, and no change notification is raised for a repeat
                // assignment.
                if (value != this.m_DirtySelectedOption && value != null)
                {
                    this.m_DirtySelectedOption = value;
                    this.OnPropertyChanged("DirtySelectedOption");
                }
            }
        }

        /// <summary>
        /// Overrides selection so that orientation-driven changes land on a fixed list position,
        /// and so that IsModified reflects a change from the selection held before the current edit
        /// began.
        /// </summary>
        public override IOptionViewModel SelectedOption
        {
            get
            {
                return base.SelectedOption;
            }

            set
            {
                IOptionViewModel localResult = value;

                if (value != null)
                {
                    // While isOrientationChange is true, every non-null assignment is redirected.
                    // For example, with currSelIndex 2, assigning Options[0] still selects
                    // Options[2]. A null value passes through unchanged. The flag stays true until
                    // UpdateIsOrientationChange(false) is called, since only that method clears
                    // it.
                    if (this.isOrientationChange)
                    {
                        localResult = this.Options[this.currSelIndex];
                    }
                }

                // Reference comparison: assigning the current option skips the whole update, but
                // OnSelected at the end still runs.
                if (this.m_selectedOption != localResult)
                {
                    // Get the initial selectiotn before doing any selection change.
                    if (!this.IsModified)
                    {
                        // The baseline is captured only while the feature is unmodified, so it
                        // holds the selection from before the first change of an edit. Moving back
                        // to it later makes IsModified false again.
                        this.m_initialOption = this.m_selectedOption;
                    }

                    IOptionViewModel old = this.m_selectedOption;
                    // The new option is marked selected before the old one is cleared, so there is
                    // no moment with no option flagged as selected.
                    this.m_selectedOption = localResult;

                    if (this.m_selectedOption != null)
                    {
                        this.m_selectedOption.IsSelected = true;
                    }

                    if ((this.Model != null) && (this.m_selectedOption != null))
                    {
                        // Pushes the choice down to the underlying ticket model. A null selection
                        // leaves the model's previous option in place.
                        this.Model.SelectedOption = this.m_selectedOption.Model;
                    }

                    if (old != null)
                    {
                        old.IsSelected = false;
                    }
                    else
                    {
                        // With no previous selection, the first selection becomes the baseline, so
                        // the IsModified line below computes false for the initial assignment.
                        this.m_initialOption = this.m_selectedOption;
                    }

                    // Example: baseline A, select B and IsModified becomes true; select A again
                    // and it becomes false, because the baseline is not recaptured while modified.
                    this.IsModified = this.m_selectedOption != m_initialOption;
                    this.OnPropertyChanged("SelectedOption");
                }

                // Runs on every assignment, including one that matched the current selection.
                this.OnSelected();
            }
        }

        /// <summary>
        /// Gets a value indicating whether or not this feature is valid.
        /// </summary>
        public override bool IsValid
        {
            // Computed on each read, so bindings only see a new value after UpdateConflicts raises
            // the IsValid notification.
            get
            {
                bool returnValue = true;

                // Requires Parent to be a CombinationViewModelALTAVIA with a non-null
                // DirtySelectedOption. The feature counts as invalid exactly when that option's
                // value is "1"; every other value is valid.
                if ((this.Parent as CombinationViewModelALTAVIA).DirtySelectedOption.Value.Equals("1"))
                {
                    returnValue = false;
                }

                return returnValue;
            }
        }

        /// <summary>
        /// Raises a property change notification named UpdateOnPropertyChanged.
        /// </summary>
        /// <requirements>None</requirements>
        public void UpdateOnPropertyChanged()
        {
            // The name raised is not a property of this class. Only listeners that check for this
            // exact string react to it.
            this.OnPropertyChanged("UpdateOnPropertyChanged");
        }

        /// <summary>
        /// Raises a property change notification for IsValid.
        /// </summary>
        /// <requirements>None</requirements>
        public void UpdateConflicts()
        {
            // IsValid depends on the parent's DirtySelectedOption, which this class does not
            // watch, so callers invoke this after that option changes.
            this.OnPropertyChanged("IsValid");
        }

        /// <summary>
        /// For updateing isSelectOptionChange
        /// </summary>
        public void UpdateIsSelectOptionChange(bool value)
        {
            // Setting this to true makes the next PopulateOptions build from the combination's
            // SelectedOption instead of its DirtySelectedOption. PopulateOptions clears it again,
            // so it affects one rebuild only.
            isSelectOptionChange = value;
        }

        /// <summary>
        /// For updateing isOrientationChange
        /// </summary>
        public void UpdateIsOrientationChange(bool value)
        {
            // Clearing the flag ends the redirection in the SelectedOption setter. Until then,
            // every non-null selection resolves to Options[currSelIndex].
            isOrientationChange = value;
        }

        /// <summary>
        /// For updateing repristination Options
        /// </summary>
        public void UpdateOptions()
        {
            // The first call uses isSelectOptionChange if set and clears it. The second then
            // builds from DirtySelectedOption, and its list replaces the first, since each call
            // reassigns Options.
            PopulateOptions();
            PopulateOptions();
        }

        /// <summary>
        /// Builds the list of options used to construct the view.
        /// </summary>
        protected override void PopulateOptions()
        {
            // Starts from the base list, then appends the direction entries. Each call creates new
            // option objects, so earlier references to entries in Options no longer belong to the
            // list.
            this.Options = this.BuildOptionList();
            // Without a model there are no ticket options to wrap, so Options remains the base
            // list.
            if (this.Model != null)
            {
                // Four wrappers are created on each call; the two-entry branches initialize and
                // add only the first two.
                IOptionViewModel DirectionviewModel = new NUpOptionViewModel();
                IOptionViewModel DirectionviewModel1 = new NUpOptionViewModel();
                IOptionViewModel DirectionviewModel2 = new NUpOptionViewModel();
                IOptionViewModel DirectionviewModel3 = new NUpOptionViewModel();

                // A missing orientation feature is treated as not landscape in every branch below.
                IFeatureViewModel pageOrientation = Context.PrintQueueData.Features["psk:PageOrientation"];

                // The direction select up and down icon instead of Left and Right UI Icon
                string imageId;

                // The layout value comes from one of three places: the parent model's UserTicket
                // when there is no DocumentNUp combination, the combination's SelectedOption when
                // isSelectOptionChange is set, and otherwise the combination's
                // DirtySelectedOption.
                CombinationViewModelALTAVIA documentNupFeature = Context.PrintQueueData.Features["psk:DocumentNUp"] as CombinationViewModelALTAVIA;

                if (documentNupFeature == null)
                {
                    // Assumes Parent, its model, its selected option and that option's UserTicket
                    // are all non-null.
                    if (this.Parent.Model.SelectedOption.UserTicket.Value.Equals("2"))
                    {
                        // Orientation is read from the Landscape option's IsSelectedToggle, not
                        // from the feature's SelectedOption.
                        if (pageOrientation != null && pageOrientation.Options["psk:Landscape"].IsSelectedToggle)
                        {
                            // The two-entry landscape layout maps BottomRight to the "Top" image
                            // and label and TopRight to "Bottom". The labels are fetched
                            // asynchronously and waited on with .Result.
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "Top", ElementHint.option);
                            DirectionviewModel.Initialize(this.Model.Options["psk:BottomRight"], this, null, Context.StringResources.GetStringResourceAsync("IDS_Nup_TOP").Result, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "Bottom", ElementHint.option);
                            DirectionviewModel1.Initialize(this.Model.Options["psk:TopRight"], this, null, Context.StringResources.GetStringResourceAsync("IDS_Nup_BOTTOM").Result, Context, null, imageId);
                        }
                        else
                        {
                            // The two-entry non-landscape layout maps RightBottom to "Left" and
                            // LeftBottom to "Right". These are the entries the handler places at
                            // index 0 and index 1.
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "Left", ElementHint.option);
                            DirectionviewModel.Initialize(this.Model.Options["psk:RightBottom"], this, null, Context.StringResources.GetStringResourceAsync("IDS_Nup_LEFT").Result, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "Right", ElementHint.option);
                            DirectionviewModel1.Initialize(this.Model.Options["psk:LeftBottom"], this, null, Context.StringResources.GetStringResourceAsync("IDS_Nup_RIGHT").Result, Context, null, imageId);
                        }

                        // The order of these two entries defines indexes 0 and 1 for the
                        // orientation handler.
                        this.Options.Add(DirectionviewModel);
                        this.Options.Add(DirectionviewModel1);
                    }
                    else if (this.Parent.Model.SelectedOption.UserTicket.Value.Equals("6"))
                    {
                        // For "6", landscape takes the P_ image set and other orientations take
                        // L_. The default branch further down uses the opposite pairing.
                        if (pageOrientation != null && pageOrientation.Options["psk:Landscape"].IsSelectedToggle)
                        {
                            // Four-entry entries pass null for the label, so only the image
                            // identifies each direction.
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_RightBottom", ElementHint.option);
                            DirectionviewModel.Initialize(this.Model.Options["psk:RightBottom"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_LeftBottom", ElementHint.option);
                            DirectionviewModel1.Initialize(this.Model.Options["psk:LeftBottom"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_BottomRight", ElementHint.option);
                            DirectionviewModel2.Initialize(this.Model.Options["psk:BottomRight"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_BottomLeft", ElementHint.option);
                            DirectionviewModel3.Initialize(this.Model.Options["psk:BottomLeft"], this, null, null, Context, null, imageId);
                        }
                        else
                        {
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_RightBottom", ElementHint.option);
                            DirectionviewModel.Initialize(this.Model.Options["psk:RightBottom"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_LeftBottom", ElementHint.option);
                            DirectionviewModel1.Initialize(this.Model.Options["psk:LeftBottom"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_BottomRight", ElementHint.option);
                            DirectionviewModel2.Initialize(this.Model.Options["psk:BottomRight"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_BottomLeft", ElementHint.option);
                            DirectionviewModel3.Initialize(this.Model.Options["psk:BottomLeft"], this, null, null, Context, null, imageId);
                        }

                        // The add order RightBottom, LeftBottom, BottomRight, BottomLeft gives
                        // indexes 0 to 3 as used by the orientation handler.
                        this.Options.Add(DirectionviewModel);
                        this.Options.Add(DirectionviewModel1);
                        this.Options.Add(DirectionviewModel2);
                        this.Options.Add(DirectionviewModel3);
                    }
                    else
                    {
                        // For any value other than "2" or "6", landscape takes the L_ image set
                        // and other orientations take P_.
                        if (pageOrientation != null && pageOrientation.Options["psk:Landscape"].IsSelectedToggle)
                        {
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_RightBottom", ElementHint.option);
                            DirectionviewModel.Initialize(this.Model.Options["psk:RightBottom"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_LeftBottom", ElementHint.option);
                            DirectionviewModel1.Initialize(this.Model.Options["psk:LeftBottom"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_BottomRight", ElementHint.option);
                            DirectionviewModel2.Initialize(this.Model.Options["psk:BottomRight"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_BottomLeft", ElementHint.option);
                            DirectionviewModel3.Initialize(this.Model.Options["psk:BottomLeft"], this, null, null, Context, null, imageId);
                        }
                        else
                        {
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_RightBottom", ElementHint.option);
                            DirectionviewModel.Initialize(this.Model.Options["psk:RightBottom"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_LeftBottom", ElementHint.option);
                            DirectionviewModel1.Initialize(this.Model.Options["psk:LeftBottom"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_BottomRight", ElementHint.option);
                            DirectionviewModel2.Initialize(this.Model.Options["psk:BottomRight"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_BottomLeft", ElementHint.option);
                            DirectionviewModel3.Initialize(this.Model.Options["psk:BottomLeft"], this, null, null, Context, null, imageId);
                        }

                        this.Options.Add(DirectionviewModel);
                        this.Options.Add(DirectionviewModel1);
                        this.Options.Add(DirectionviewModel2);
                        this.Options.Add(DirectionviewModel3);
                    }

                    // Returning here keeps the combination-based branches below from appending a
                    // second set of entries.
                    return;
                }

                if (isSelectOptionChange)
                {
                    // Cleared before building, so only this one rebuild reads the combination's
                    // SelectedOption.
                    UpdateIsSelectOptionChange(false);
                    // Same layouts as the branch without a combination, but keyed on the
                    // combination's SelectedOption value.
                    if (documentNupFeature.SelectedOption.Value.Equals("2"))
                    {
                        if (pageOrientation != null && pageOrientation.Options["psk:Landscape"].IsSelectedToggle)
                        {
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "Top", ElementHint.option);
                            DirectionviewModel.Initialize(this.Model.Options["psk:BottomRight"], this, null, Context.StringResources.GetStringResourceAsync("IDS_Nup_TOP").Result, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "Bottom", ElementHint.option);
                            DirectionviewModel1.Initialize(this.Model.Options["psk:TopRight"], this, null, Context.StringResources.GetStringResourceAsync("IDS_Nup_BOTTOM").Result, Context, null, imageId);
                        }
                        else
                        {
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "Left", ElementHint.option);
                            DirectionviewModel.Initialize(this.Model.Options["psk:RightBottom"], this, null, Context.StringResources.GetStringResourceAsync("IDS_Nup_LEFT").Result, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "Right", ElementHint.option);
                            DirectionviewModel1.Initialize(this.Model.Options["psk:LeftBottom"], this, null, Context.StringResources.GetStringResourceAsync("IDS_Nup_RIGHT").Result, Context, null, imageId);
                        }

                        this.Options.Add(DirectionviewModel);
                        this.Options.Add(DirectionviewModel1);
                        // Each branch returns so that the DirtySelectedOption-based build below
                        // does not append a second set of entries.
                        return;
                    }
                    else if (documentNupFeature.SelectedOption.Value.Equals("6"))
                    {
                        // As above, "6" pairs landscape with the P_ images and other orientations
                        // with L_.
                        if (pageOrientation != null && pageOrientation.Options["psk:Landscape"].IsSelectedToggle)
                        {
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_RightBottom", ElementHint.option);
                            DirectionviewModel.Initialize(this.Model.Options["psk:RightBottom"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_LeftBottom", ElementHint.option);
                            DirectionviewModel1.Initialize(this.Model.Options["psk:LeftBottom"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_BottomRight", ElementHint.option);
                            DirectionviewModel2.Initialize(this.Model.Options["psk:BottomRight"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_BottomLeft", ElementHint.option);
                            DirectionviewModel3.Initialize(this.Model.Options["psk:BottomLeft"], this, null, null, Context, null, imageId);
                        }
                        else
                        {
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_RightBottom", ElementHint.option);
                            DirectionviewModel.Initialize(this.Model.Options["psk:RightBottom"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_LeftBottom", ElementHint.option);
                            DirectionviewModel1.Initialize(this.Model.Options["psk:LeftBottom"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_BottomRight", ElementHint.option);
                            DirectionviewModel2.Initialize(this.Model.Options["psk:BottomRight"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_BottomLeft", ElementHint.option);
                            DirectionviewModel3.Initialize(this.Model.Options["psk:BottomLeft"], this, null, null, Context, null, imageId);
                        }

                        this.Options.Add(DirectionviewModel);
                        this.Options.Add(DirectionviewModel1);
                        this.Options.Add(DirectionviewModel2);
                        this.Options.Add(DirectionviewModel3);
                        return;
                    }
                    else
                    {
                        // Default layout: landscape with L_ images, other orientations with P_, in
                        // the same four-entry order.
                        if (pageOrientation != null && pageOrientation.Options["psk:Landscape"].IsSelectedToggle)
                        {
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_RightBottom", ElementHint.option);
                            DirectionviewModel.Initialize(this.Model.Options["psk:RightBottom"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_LeftBottom", ElementHint.option);
                            DirectionviewModel1.Initialize(this.Model.Options["psk:LeftBottom"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_BottomRight", ElementHint.option);
                            DirectionviewModel2.Initialize(this.Model.Options["psk:BottomRight"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_BottomLeft", ElementHint.option);
                            DirectionviewModel3.Initialize(this.Model.Options["psk:BottomLeft"], this, null, null, Context, null, imageId);
                        }
                        else
                        {
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_RightBottom", ElementHint.option);
                            DirectionviewModel.Initialize(this.Model.Options["psk:RightBottom"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_LeftBottom", ElementHint.option);
                            DirectionviewModel1.Initialize(this.Model.Options["psk:LeftBottom"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_BottomRight", ElementHint.option);
                            DirectionviewModel2.Initialize(this.Model.Options["psk:BottomRight"], this, null, null, Context, null, imageId);
                            imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_BottomLeft", ElementHint.option);
                            DirectionviewModel3.Initialize(this.Model.Options["psk:BottomLeft"], this, null, null, Context, null, imageId);
                        }

                        this.Options.Add(DirectionviewModel);
                        this.Options.Add(DirectionviewModel1);
                        this.Options.Add(DirectionviewModel2);
                        this.Options.Add(DirectionviewModel3);
                        return;
                    }
                }

                // Default path: the layout follows the combination's DirtySelectedOption, which is
                // seeded lazily from its own selection.
                if (documentNupFeature.DirtySelectedOption.Value.Equals("2"))
                {
                    if (pageOrientation != null && pageOrientation.Options["psk:Landscape"].IsSelectedToggle)
                    {
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "Top", ElementHint.option);
                        DirectionviewModel.Initialize(this.Model.Options["psk:BottomRight"], this, null, Context.StringResources.GetStringResourceAsync("IDS_Nup_TOP").Result, Context, null, imageId);
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "Bottom", ElementHint.option);
                        DirectionviewModel1.Initialize(this.Model.Options["psk:TopRight"], this, null, Context.StringResources.GetStringResourceAsync("IDS_Nup_BOTTOM").Result, Context, null, imageId);
                    }
                    else
                    {
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "Left", ElementHint.option);
                        DirectionviewModel.Initialize(this.Model.Options["psk:RightBottom"], this, null, Context.StringResources.GetStringResourceAsync("IDS_Nup_LEFT").Result, Context, null, imageId);
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "Right", ElementHint.option);
                        DirectionviewModel1.Initialize(this.Model.Options["psk:LeftBottom"], this, null, Context.StringResources.GetStringResourceAsync("IDS_Nup_RIGHT").Result, Context, null, imageId);
                    }

                    this.Options.Add(DirectionviewModel);
                    this.Options.Add(DirectionviewModel1);
                }
                else if (documentNupFeature.DirtySelectedOption.Value.Equals("6"))
                {
                    // Four image-only entries, with the "6" pairing of P_ images for landscape and
                    // L_ images otherwise.
                    if (pageOrientation != null && pageOrientation.Options["psk:Landscape"].IsSelectedToggle)
                    {
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_RightBottom", ElementHint.option);
                        DirectionviewModel.Initialize(this.Model.Options["psk:RightBottom"], this, null, null, Context, null, imageId);
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_LeftBottom", ElementHint.option);
                        DirectionviewModel1.Initialize(this.Model.Options["psk:LeftBottom"], this, null, null, Context, null, imageId);
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_BottomRight", ElementHint.option);
                        DirectionviewModel2.Initialize(this.Model.Options["psk:BottomRight"], this, null, null, Context, null, imageId);
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_BottomLeft", ElementHint.option);
                        DirectionviewModel3.Initialize(this.Model.Options["psk:BottomLeft"], this, null, null, Context, null, imageId);
                    }
                    else
                    {
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_RightBottom", ElementHint.option);
                        DirectionviewModel.Initialize(this.Model.Options["psk:RightBottom"], this, null, null, Context, null, imageId);
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_LeftBottom", ElementHint.option);
                        DirectionviewModel1.Initialize(this.Model.Options["psk:LeftBottom"], this, null, null, Context, null, imageId);
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_BottomRight", ElementHint.option);
                        DirectionviewModel2.Initialize(this.Model.Options["psk:BottomRight"], this, null, null, Context, null, imageId);
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_BottomLeft", ElementHint.option);
                        DirectionviewModel3.Initialize(this.Model.Options["psk:BottomLeft"], this, null, null, Context, null, imageId);
                    }

                    this.Options.Add(DirectionviewModel);
                    this.Options.Add(DirectionviewModel1);
                    this.Options.Add(DirectionviewModel2);
                    this.Options.Add(DirectionviewModel3);
                }
                else
                {
                    // Remaining values: L_ images for landscape and P_ images otherwise, added in
                    // the order the handler's indexes expect.
                    if (pageOrientation != null && pageOrientation.Options["psk:Landscape"].IsSelectedToggle)
                    {
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_RightBottom", ElementHint.option);
                        DirectionviewModel.Initialize(this.Model.Options["psk:RightBottom"], this, null, null, Context, null, imageId);
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_LeftBottom", ElementHint.option);
                        DirectionviewModel1.Initialize(this.Model.Options["psk:LeftBottom"], this, null, null, Context, null, imageId);
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_BottomRight", ElementHint.option);
                        DirectionviewModel2.Initialize(this.Model.Options["psk:BottomRight"], this, null, null, Context, null, imageId);
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "L_BottomLeft", ElementHint.option);
                        DirectionviewModel3.Initialize(this.Model.Options["psk:BottomLeft"], this, null, null, Context, null, imageId);
                    }
                    else
                    {
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_RightBottom", ElementHint.option);
                        DirectionviewModel.Initialize(this.Model.Options["psk:RightBottom"], this, null, null, Context, null, imageId);
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_LeftBottom", ElementHint.option);
                        DirectionviewModel1.Initialize(this.Model.Options["psk:LeftBottom"], this, null, null, Context, null, imageId);
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_BottomRight", ElementHint.option);
                        DirectionviewModel2.Initialize(this.Model.Options["psk:BottomRight"], this, null, null, Context, null, imageId);
                        imageId = Context.PrintQueueData.GetImageResourceIDForValue(Context, "P_BottomLeft", ElementHint.option);
                        DirectionviewModel3.Initialize(this.Model.Options["psk:BottomLeft"], this, null, null, Context, null, imageId);
                    }

                    this.Options.Add(DirectionviewModel);
                    this.Options.Add(DirectionviewModel1);
                    this.Options.Add(DirectionviewModel2);
                    this.Options.Add(DirectionviewModel3);
                }
            }
        }
    }
}
