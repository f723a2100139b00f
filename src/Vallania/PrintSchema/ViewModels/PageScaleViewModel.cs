/*
 * Keeps the scaling option and its target-media-size sub-feature consistent with each other.
 * FitToPage turns a boolean into one of three options: fit-to-imageable-size, print-on, or none.
 * Which one it picks depends on whether the sub-feature is set to use the page media size.
 * PopulateSubFeatures builds the target-size sub-feature as PageScaleMediaSizeViewModel, which
 * pushes changes back to this feature's option. InitializeConflicts then ties the UsePageMediaSize
 * option to the fit, print-on and offset-alignment settings through one-way conflicts.
 */
namespace Vallania.PrintSchema.ViewModels
{
	using Vallania.Conflicts;
	using Vallania.DriverProperties;
	using Vallania.Overrides;

	public class PageScaleViewModel : FeatureViewModelBase
    {
        /// <summary>
        /// Gets or sets the value that specifies whether the content should be fit to the physical page.
        /// </summary>
        public virtual bool FitToPage
        {
            get
            {
                return this.Options["lorriria:FitApplicationImageableSizeToPageImageableSize"].IsSelected;
            }

            set
            {
                if (value)
                {
                    // Fit is applied only when a real target size is chosen. With UsePageMediaSize
                    // selected, setting true changes nothing, so the getter can still read false
                    // afterwards.
                    if (!(SubFeatures["lorriria:TargetMediaSize"].Options["lorriria:UsePageMediaSize"].IsSelected))
                    {
                        this.SelectedOption = this.Options["lorriria:FitApplicationImageableSizeToPageImageableSize"];
                    }
                }
                else
                {
					// Clearing fit picks psk:None when the page media size is used, and
					// lorriria:PrintOn otherwise, so a chosen target size still takes effect.
					if (SubFeatures["lorriria:TargetMediaSize"].Options["lorriria:UsePageMediaSize"].IsSelected)
					{
						this.SelectedOption = this.Options["psk:None"];
					}
					else
					{
						this.SelectedOption = this.Options["lorriria:PrintOn"];
					}
                }
            }
		}

        /// <summary>
        /// Gets and Sets the Selected Option
        /// </summary>
        public override IOptionViewModel SelectedOption
        {
            get
            {
                return base.SelectedOption;
            }
            set
            {
                // Skipping an unchanged value avoids a redundant FitToPage notification when
                // PageScaleMediaSizeViewModel sets this property again.
                if (value != m_selectedOption)
                {
                    base.SelectedOption = value;
                    // FitToPage is derived from the selected option, so anything bound to it only
                    // refreshes through this notification.
                    OnPropertyChanged("FitToPage");
                }
            }
        }

        /// <summary>
        /// Initializes the conflicts between the target media size and the scaling options.
        /// </summary>
        protected override void InitializeConflicts()
        {
            base.InitializeConflicts();

            // Need to do some special work here for the conflicts.
            if (this.SubFeatures["lorriria:TargetMediaSize"] != null)
            {
                // Every conflict hangs off this one UsePageMediaSize option. Each target is added
                // only if this feature actually has that option or sub-feature.
                IOptionViewModel targetMediaSizeUsePageMediaSize = this.SubFeatures["lorriria:TargetMediaSize"].Options["lorriria:UsePageMediaSize"];
				if (this.Options["lorriria:FitApplicationImageableSizeToPageImageableSize"] != null)
				{
					targetMediaSizeUsePageMediaSize.AddOneWayConflict(new Conflict(this.Options["lorriria:FitApplicationImageableSizeToPageImageableSize"], PrintSchemaConstrainedSetting.PrintTicket));
				}

				if (this.Options["lorriria:PrintOn"] != null)
				{
					targetMediaSizeUsePageMediaSize.AddOneWayConflict(new Conflict(this.Options["lorriria:PrintOn"], PrintSchemaConstrainedSetting.PrintTicket));
				}

				if (this.SubFeatures["psk:ScaleOffsetAlignment"] != null)
				{
					targetMediaSizeUsePageMediaSize.AddOneWayConflict(new Conflict(this.SubFeatures["psk:ScaleOffsetAlignment"], PrintSchemaConstrainedSetting.PrintTicket));
				}

                // Called once all conflicts are added, on the target size option currently
                // selected.
                this.SubFeatures["lorriria:TargetMediaSize"].SelectedOption.RegisterConflicts();
            }
        } // End of Method: InitializeConflicts

        /// <summary>
        /// Populates the sub-feature viewmodels.
        /// </summary>
        protected override void PopulateSubFeatures()
        {
            this.SubFeatures = base.BuildSubFeaturesList();

            if (this.Model != null)
            {
                IViewModelFactory factory = this.Context.PrintQueueData.ViewModelFactory;

                foreach (var subFeature in this.Model.SubFeatures)
                {
                    FeatureViewModelBase feature;

                    // Only the target-size sub-feature gets the syncing view model. Every other
                    // sub-feature uses the plain base view model.
                    if (subFeature.Name.Equals("lorriria:PageScaling.TargetMediaSize"))
                    {
                        feature = new PageScaleMediaSizeViewModel();
                    }
                    else
                    {
                        feature = new FeatureViewModelBase();
                    }

                    IViewModelOverrideObjects overrideObjects = factory.GetOverrideObjects(this.Context, subFeature);
                    string overrideImageResourceId = this.Context.PrintQueueData.GetImageResourceIDForModel(this.Context, subFeature, ElementHint.feature);

                    // Passing this feature as parent matters because PageScaleMediaSizeViewModel
                    // reads and sets Parent options to stay in sync.
                    feature.Initialize(subFeature, this, null, overrideObjects.DisplayNameObj, this.Context, overrideObjects.HelpTextObj, overrideImageResourceId);
                    this.SubFeatures.Add(feature);
                }
            }
        } // End of Method: PopulateSubFeatures
    }
} // End of Namespace : Vallania.PrintSchema.ViewModels
