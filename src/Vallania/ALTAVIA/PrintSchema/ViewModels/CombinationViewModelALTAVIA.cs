/*
 * Adds a "dirty" selection to an N-up feature view model, so an option the user picks can be
 * previewed and its sub-features' conflicts rechecked before SaveUpdatedOptions commits it.
 * PopulateSubFeatures creates device-specific view models for the presentation direction and
 * border sub-features. The SelectedOption setter and SaveUpdatedOptions cast to these types
 * directly. PopulateOptions gives every option an icon provider that is also tied to the page
 * orientation feature.
 */
using Vallania.PrintSchema.ViewModels;
using Vallania.PrintSchema.ViewModels.NUp;

namespace Vallania.ALTAVIA.PrintSchema.ViewModels
{
	public class CombinationViewModelALTAVIA : NUpFeatureViewModel
	{
		#region private fields
		/// <summary>
		/// Stays null until first read or set; the getter seeds it from the committed selection.
		/// </summary>
		private IOptionViewModel m_DirtySelectedOption;
		#endregion

		#region public properties
		/// <summary>
		/// This property and DirtyPresentationDirection return the same sub-feature; the option
		/// only decides whether the result is null.
		/// </summary>
		public IFeatureViewModel PresentationDirection
		{
			get
			{
				return GetPresentationDirectionForOption(SelectedOption);
			}
		}
		public IFeatureViewModel DirtyPresentationDirection 
		{
			get
			{
				return GetPresentationDirectionForOption(DirtySelectedOption);
			}
		}

		public override IOptionViewModel SelectedOption {
			get {
				return base.SelectedOption;
			}
			// A hard cast, so the presentation direction sub-feature must already exist and be of
			// the device-specific type. It is told a selection change is in progress before the
			// base value changes. The dirty selection is then synced, which runs the conflict
			// updates if it differs.
			set {
				((NupPresentationDirectionViewModelALTAVIA)SubFeatures[
							"psk:PresentationDirection"]).UpdateIsSelectOptionChange(true);
				base.SelectedOption = value;
				DirtySelectedOption = base.SelectedOption;
				OnPropertyChanged("PresentationDirection");
			}
		}

		public IOptionViewModel DirtySelectedOption {
			get {
				if (m_DirtySelectedOption == null) {
					if (base.SelectedOption != null) {
						m_DirtySelectedOption = base.SelectedOption;
					}
				}
				return m_DirtySelectedOption;
			}
			set {
				// This is a reference comparison, so notifications and conflict updates run only
				// when a different option object is assigned.
				if (value != m_DirtySelectedOption) {
					m_DirtySelectedOption = value;
					OnPropertyChanged("DirtyPresentationDirection");
					OnPropertyChanged("DirtySelectedOption");
					// Update conflicts over here also
					NupPresentationDirectionViewModelALTAVIA pdViewModel = 
						(SubFeatures["psk:PresentationDirection"] as 
					 	NupPresentationDirectionViewModelALTAVIA);
					
                    // Unlike the SelectedOption setter, these "as" casts tolerate a missing or
                    // differently typed sub-feature.
                    if (pdViewModel != null)
                    {
                        pdViewModel.UpdateConflicts();
                    }

					NupBorderViewModelALTAVIA borderViewModel =
						(SubFeatures["lorriria:NUpBorders"] as NupBorderViewModelALTAVIA);
					if(borderViewModel != null)
					{
						borderViewModel.UpdateConflicts();
					}

				}
			}
		}
		#endregion

		protected override void PopulateOptions()
		{
			base.PopulateOptions();

			var pageOrientationCombo = Context.PrintQueueData.Features["psk:PageOrientation"];
			foreach (IOptionViewModel option in Options)
			{
				// The icon key joins the option's parent name and value; for example, a parent
				// "psk:DocumentNUp" with value 2 gives "psk:DocumentNUp_2".
				option.IconResourceIDObject = new IconResourceIDProvider(Context, option,
					pageOrientationCombo, vm => (vm as IOptionViewModel).Parent.Name + "_" +
						(vm as IOptionViewModel).Value.ToString(),
					IconResourceIDProvider.GetFeatureSelectedOptionKey, null);
			}
		}
		
		/// <summary>
		/// This function need to be called whenever there is any change in the options. 
		/// This function need to be called again when user save the settings
		/// </summary>
		public void SaveUpdatedOptions()
		{
			// Save the selected option
			SelectedOption = DirtySelectedOption;

			// Save the selected option in the Presentation directions
			((NupPresentationDirectionViewModelALTAVIA)PresentationDirection).UpdateIsOrientationChange(false);
			// After committing the dirty option and clearing the orientation-change flag, the
			// direction's own dirty option is looked up by name and becomes its selection. If no
			// option has that name, the current selection is kept. The border toggle then takes
			// the border view model's DirtyIsChecked value.
			PresentationDirection.SelectedOption = PresentationDirection.Options[((NupPresentationDirectionViewModelALTAVIA)
			                                        DirtyPresentationDirection).DirtySelectedOption.Name] ?? PresentationDirection.SelectedOption;

			// Save the Border settings
			SubFeatures["lorriria:NUpBorders"].Options["lorriria:On"].IsSelectedToggle = 
				((NupBorderViewModelALTAVIA)SubFeatures["lorriria:NUpBorders"]).DirtyIsChecked;

		}

		/// <summary>
		/// SubFeatures is rebuilt from scratch. Names other than presentation direction and borders
		/// get a plain FeatureViewModelBase. Each sub-feature is initialized with this as its
		/// parent and wired for modification events before it is added.
		/// </summary>
		protected override void PopulateSubFeatures()
		{
			SubFeatures = BuildSubFeaturesList();
			if(Model != null)
			{
				if (Model.SubFeatures != null)
				{
					foreach (var featureModel in Model.SubFeatures)
					{
						IFeatureViewModel featureViewModel =null;
						if(featureModel.Name == "psk:PresentationDirection")
						{
							featureViewModel = new NupPresentationDirectionViewModelALTAVIA(Context);
						}
						else if (featureModel.Name == "lorriria:NUpBorders")
						{
							featureViewModel = new NupBorderViewModelALTAVIA();
						}
						else
						{
							featureViewModel = new FeatureViewModelBase();
						}
						featureViewModel.Initialize(featureModel, this, null, null, Context, null);
						BindSubFeatureModificationEvents(featureViewModel);
						SubFeatures.Add(featureViewModel);
					}
				}
			}
		}

		private IFeatureViewModel GetPresentationDirectionForOption(IOptionViewModel option)
		{
			IFeatureViewModel  retval = null;
			if(option != null)
			{
				retval = SubFeatures["psk:PresentationDirection"];
			}
			return retval;
		}
	}
}
