namespace Vallania.PrintSchema.ViewModels
{
	using System.Linq;
	using Vallania.PrintSchema.Models;
	using Vallania.PrintSchema;

	/// <summary>
	/// Combines the N-up/Sheets per Page feature with the psk:Booklet option of the Binding feature into a single selection.
	/// Special-case code is necessary to keep the UX and PrintTicket state of both features synchronized.
	/// </summary>
	public class NupBindingViewModel : FeatureViewModelBase
	{
		/// <summary>
		/// The feature view model class for the Nup feature
		/// </summary>
		IFeatureViewModel m_nupFeat;

		/// <summary>
		/// The feature view model class for the Binding feature
		/// </summary>
		IFeatureViewModel m_bindingFeat;

		/// <summary>
		/// Flag that tracks whether the binding uses the "lorriria:JapaneseBooklet" option.
		/// </summary>
		private bool m_IsRightBookletSelected = false;

		/// <summary>
		/// Overrides the display name of the feature
		/// </summary>
		public override string DisplayName
		{
			get
			{
				return DisplayNameObject != null ? DisplayNameObject.ToString() ?? m_nupFeat.Model.DisplayName : m_nupFeat.Model.DisplayName;
			}
		}

		/// <summary>
		/// Indicates whether the Japanese Booklet is selected. In this case, the printout produces the booklet but with the opening
		/// on the right instead of the left.
		/// IsRightBookletSelected == true if the Binding option is lorriria:JapaneseBooklet.
		/// </summary>
		public bool IsRightBookletSelected
		{
			get
			{
				m_IsRightBookletSelected = false;

				if (m_bindingFeat.SelectedOption.Name.Equals("lorriria:JapaneseBooklet"))
				{
					m_IsRightBookletSelected = true;
				}

				return m_IsRightBookletSelected;
			}

			set
			{
				if (IsRightBookletSelected != value)
				{
					m_IsRightBookletSelected = value;

					if (value)
					{
						// Switch page layout/binding to Japanese opening
						m_bindingFeat.SelectedOption = m_bindingFeat.Options["lorriria:JapaneseBooklet"];
					}
					else
					{
						// Switch back to the standard booklet binding
						m_bindingFeat.SelectedOption = m_bindingFeat.Options["psk:Booklet"];
					}
					this.OnPropertyChanged("IsRightBookletSelected");
				}
			}
		}

		/// <summary>
		/// Indicates whether the Nup feature has been selected
		/// </summary>
		public bool IsNupOptionSelected
		{
			get
			{
				bool b = false;
				foreach (IOptionViewModel o in m_nupFeat.Options)
				{
					if (((OptionProxyViewModel)this.SelectedOption).Target.Value != null)
					{
						if (o.Value.Equals(((OptionProxyViewModel)this.SelectedOption).Target.Value))
						{
							b = true;
							break;
						}
					}
				}

				return b;
			}
		}

		/// <summary>
		/// Sets and returns the selected value.
		/// </summary>
		public override IOptionViewModel SelectedOption
		{
			get
			{
				if (this.m_selectedOption == null)
				{
					//Check if either Nup or Binding feature has been changed and select appropriate option accordingly
					IOptionViewModel nupFeatureOption = m_nupFeat.SelectedOption;
					IOptionViewModel bindingFeatureOption = m_bindingFeat.SelectedOption;
					if (bindingFeatureOption.Name.Equals("lorriria:JapaneseBooklet") || bindingFeatureOption.Name.Equals("psk:Booklet"))
					{
						foreach (OptionProxyViewModel op in Options)
						{
							if (op.Target.Name != null && op.Target.Name.Equals("psk:Booklet"))
							{
								this.m_selectedOption = op;
								break;
							}
						}
					}
					else
					{
						foreach (OptionProxyViewModel op in Options)
						{
							if (op.Target.Value != null)
							{
								if (op.Target.Value.Equals(nupFeatureOption.Value))
								{
									this.m_selectedOption = op;
									break;
								}
							}
						}
					}
				}

				return this.m_selectedOption;
			}
			set
			{
				IOptionViewModel nupOp = value;

				if (this.m_selectedOption != nupOp)
				{
					if (nupOp.Name != null && nupOp.Name.Equals("psk:Booklet"))
					{
						// A booklet needs the 1 page option of the NUP feature
						m_nupFeat.SelectedOption = m_nupFeat.Options.Where(x => x.Value.ToString().Equals("1")).FirstOrDefault();
					}
					else
					{
						// Any page count option cancels the booklet binding
						m_bindingFeat.SelectedOption = m_bindingFeat.Options["psk:None"];
					}

					base.SelectedOption = value;
					OnPropertyChanged("IsNupOptionSelected");
				}
			}
		}

		/// <summary>
		/// Initializes the viewmodel.
		/// </summary>
		/// <param name="model">the featuremodel</param>
		/// <param name="parent">the parent featureviewmodel</param>
		/// <param name="name">the name of the featureviewmodel</param>
		/// <param name="displayNameObj">the id of the displayname obj</param>
		/// <param name="context">the context</param>
		/// <param name="helpTextObj">the id of the help text obj</param>
		/// <param name="iconId">the id of this featureviewmodel's icon</param>
		public override void Initialize(
		   IFeatureModel model,
		   Vallania.PrintSchema.ViewModels.IFeatureViewModel parent,
		   string name,
		   object displayNameObj,
		   IContext context,
		   object helpTextObj,
		   string iconId = null)
		{
			m_nupFeat = context.PrintQueueData.Features[Constants.Features.PSK.DocumentNUp];
			m_bindingFeat = context.PrintQueueData.Features["vm:Binding"];
			base.Initialize(model, parent, name, displayNameObj, context, helpTextObj, iconId);
			this.AdvanceInitialization();
		}

		/// <summary>
		/// Populates the options viewmodels.
		/// </summary>
		protected override void PopulateOptions()
		{
			this.Options = base.BuildOptionList();

			// Since the NUP feature has all options except psk:Booklet and psk:Booklet is in the Binding feature,
			// Build all the options manually.
			if (m_nupFeat != null && m_bindingFeat != null)
			{
				// Add the options of the NUP feature.
				foreach (IOptionViewModel op in m_nupFeat.Options)
				{
					this.Options.Add(new OptionProxyViewModel(this, op, null, null));
				}

				if (this.Context.PrintQueueData.Features["psk:JobDuplexAllDocumentsContiguously"] != null)
				{
					foreach (IOptionViewModel op in m_bindingFeat.Options)
					{
						if (op.Name.Equals("psk:Booklet"))
						{
							this.Options.Insert(1, new OptionProxyViewModel(this, op, null, this.Context.StringResources.GetStringResourceAsync("IDS_PAGES_BOOKLET").Result));
							break;
						}
					}
				}
			}
		}

		private void AdvanceInitialization() 
		{
			BindingViewModel binding = m_bindingFeat as BindingViewModel;
			if (binding != null)
			{
				binding.IsDuplexOptionReset = false;
			}

			if (m_nupFeat != null)
			{
				m_nupFeat.PropertyChanged += (o, e) =>
				{
					if (e.PropertyName.Equals("SelectedOption"))
					{ 
						if (m_nupFeat.SelectedOption.Value.Equals("1")) 
						{
							ResolveSelectedOptionWhenNup1();
						}
						else 
						{
							foreach (OptionProxyViewModel op in Options)
							{
								if (op.Target.Value != null) 
								{
									if (op.Target.Value.Equals(m_nupFeat.SelectedOption.Value))
									{
										this.SelectedOption = op;
										break;
									}
								}
							}
						}
					}
				};
			}

			if (m_bindingFeat != null)
			{
				m_bindingFeat.PropertyChanged += (o, e) =>
				{
					if (e.PropertyName.Equals("SelectedOption")) 
					{ 
						ResolveSelectedOptionWhenNup1();
					} 
				};
			}
		}

		private void ResolveSelectedOptionWhenNup1() {
			if (m_nupFeat.SelectedOption.Value.Equals("1"))
			{
				bool found = false;
				foreach (OptionProxyViewModel op in Options)
				{
					if (m_bindingFeat.SelectedOption.Name.Equals("lorriria:JapaneseBooklet"))
					{
						if (!(op.Target.Name != null && op.Target.Name.Equals("psk:Booklet"))) 
						{
							continue;
						}
						this.SelectedOption = op;
						IsRightBookletSelected = true;
						found = true;
						break;
					}
					else
					{
						if (op.Target.Name != null && op.Target.Name.Equals(m_bindingFeat.SelectedOption.Name))
						{
							this.SelectedOption = op;
							IsRightBookletSelected = false;
							found = true;
							break;
						}
					}
				}

				if (!found) 
				{
					IsRightBookletSelected = false;
					base.SelectedOption = Options[0];
				}
			}
		}
	}
}
