/*
 * Presents duplex as a sides choice whose entries are proxies over the two-sided short-edge and
 * long-edge options of the psk:JobDuplexAllDocumentsContiguously feature, relabelled as left or
 * top binding according to orientation, booklet binding and N-up. The constructor listens for
 * SelectedOption changes on the duplex, orientation, binding and N-up features. A duplex change is
 * mirrored into this feature through UpdateSelectedOption. The other three changes rebuild the
 * list with PopulateOptions and then try to reselect the same position. Whenever duplex was
 * OneSided before a rebuild, the handlers set it back to OneSided after reselecting.
 */
using System.Linq;
using Vallania.PrintSchema.ViewModels;

namespace Vallania.ALTAVIA.PrintSchema.ViewModels
{
	/// <summary>
	/// DoubleSidesViewModel is the ViewModel for the duplex sides feature.
	/// </summary>
	public class DoubleSidesViewModel : FeatureViewModelBase
	{
		/// <summary>
		/// The target duplex feature
		/// </summary>
		IFeatureViewModel m_DuplexFeatureVM;
		/// <summary>
		/// Position of this feature's selection captured just before an orientation-triggered
		/// rebuild; -1 means no position is recorded. The value is only refreshed while Options is
		/// non-empty, so an earlier capture can be reused.
		/// </summary>
		private int currSelIndex_for_Orientation = -1;
		/// <summary>
		/// Same as the orientation index, but captured before an N-up-triggered rebuild.
		/// </summary>
		private int currSelIndex_for_Nup = -1;

		/// <summary>
		/// The current print context
		/// </summary>
		private IContext m_context;

		/// <summary>
		/// Gets or sets the selected option.
		/// </summary>
		/// <value>
		/// The selected option.
		/// </value>
		public override IOptionViewModel SelectedOption
		{
			get
			{
				// If duplex is set to one-sided,
				//we will always return the option bound 
				//to the feature's default option
				if ( m_DuplexFeatureVM.SelectedOption == m_DuplexFeatureVM.Options["psk:OneSided"])
				{
					// While duplex is one-sided, this reports the first entry of the current list,
					// or null when the list is empty, whatever the stored selection is.
					return Options.FirstOrDefault();
				}
				// Otherwise the stored selection is returned unchanged.
				return base.SelectedOption;
			}

			set
			{
				base.SelectedOption = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this instance is valid.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is valid; otherwise, <c>false</c>.
		/// </value>
		public override bool IsValid
		{
			get
			{
				// The getter ignores any value passed to the setter. It is true only when at least
				// one entry reports IsValid and there are no current conflicts.
				return (Options.FirstOrDefault(o => o.IsValid) != null && CurrentConflicts.Count == 0);
			}

			set
			{
				base.IsValid = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="DoubleSidesViewModel" /> class.
		/// </summary>
		/// <param name="context">The print context related to this feature.</param>
		public DoubleSidesViewModel(IContext context)
			: base()
		{
			m_context = context;
			m_DuplexFeatureVM = context.PrintQueueData.Features["psk:JobDuplexAllDocumentsContiguously"];
			if (m_DuplexFeatureVM != null)
			{
				// Keeps this feature's selection in step with every later change of the duplex
				// option.
				m_DuplexFeatureVM.PropertyChanged += (o, e) =>
				{
					if (e.PropertyName.Equals("SelectedOption"))
					{
						UpdateSelectedOption();
					}
				};
			}

			// Listen for changes to the orientation feature
			// model so options may be refreshed

			IFeatureViewModel VMOrientation = context.PrintQueueData.Features["psk:PageOrientation"];
			if (VMOrientation != null)
			{
				VMOrientation.PropertyChanged += (o, e) =>
				{
					if (e.PropertyName.Equals("SelectedOption"))
					{
						if (Options.Count != 0)
						{
							// The index must be taken before PopulateOptions replaces Options.
							// IndexOf gives -1 when the selection is not in the list. Example:
							// with two entries and the second selected, this stores 1.
							currSelIndex_for_Orientation = Options.IndexOf(SelectedOption);
						}

						// Records whether duplex was one-sided before the rebuild, so it can be
						// restored after reselecting.
						bool isOneSidedSelected = false;

						if (m_DuplexFeatureVM.SelectedOption == m_DuplexFeatureVM.Options["psk:OneSided"])
						{
							isOneSidedSelected = true;
						}
						PopulateOptions();
						
						// The bounds check matters when the list shrinks. Example: a booklet
						// rebuild leaves one entry, so a stored index of 1 fails the check and the
						// selection is left as it was.
						if ((Options.Count > currSelIndex_for_Orientation) && (currSelIndex_for_Orientation != -1))
						{
							SelectedOption = Options[currSelIndex_for_Orientation];
							if (isOneSidedSelected)
							{
								// Puts duplex back to OneSided after the reselection above.
								m_DuplexFeatureVM.SelectedOption = m_DuplexFeatureVM.Options["psk:OneSided"];
							}
						}
					}
				};
			}

			IFeatureViewModel VMBind = context.PrintQueueData.Features["vm:Binding"];
			if (VMBind != null)
			{
				VMBind.PropertyChanged += (o, e) =>
				{
					if (e.PropertyName.Equals("SelectedOption"))
					{
						// A binding change can switch between the one-entry booklet list and the
						// two-entry lists, so the list is rebuilt with no attempt to restore the
						// old index.
						PopulateOptions();
						if (m_DuplexFeatureVM.SelectedOption == m_DuplexFeatureVM.Options["psk:OneSided"])
						{
							// Relies on the rebuilt list having at least one entry.
							SelectedOption = Options[0];
							m_DuplexFeatureVM.SelectedOption = m_DuplexFeatureVM.Options["psk:OneSided"];
						}
					}
				};
			}

			IFeatureViewModel VMNumberUp = context.PrintQueueData.Features["psk:DocumentNUp"];
			if (VMNumberUp != null)
			{
				VMNumberUp.PropertyChanged += (o, e) =>
				{
					if (e.PropertyName.Equals("SelectedOption"))
					{
						if (Options.Count != 0)
						{
							currSelIndex_for_Nup = Options.IndexOf(SelectedOption);
						}

						bool isOneSidedSelected = false;

						if (m_DuplexFeatureVM.SelectedOption == m_DuplexFeatureVM.Options["psk:OneSided"])
						{
							isOneSidedSelected = true;
						}
						PopulateOptions();
						if ((Options.Count > currSelIndex_for_Nup) && (currSelIndex_for_Nup != -1))
						{
							SelectedOption = Options[currSelIndex_for_Nup];
							if (isOneSidedSelected)
							{
								m_DuplexFeatureVM.SelectedOption = m_DuplexFeatureVM.Options["psk:OneSided"];
							}
						}
					}
				};
			}
			// Aligns this feature's selection with the duplex option current at construction.
			UpdateSelectedOption();

		}

		/// <summary>
		/// Populates the options.
		/// </summary>
		protected override void PopulateOptions()
		{
			// Query the orientation feature
			IFeatureViewModel VMOrientation = m_context.PrintQueueData.Features["psk:PageOrientation"];
			// The list starts from BuildOptionList. Exactly one of the three cases below then
			// appends proxies and returns.
			Options = BuildOptionList();

			IOptionViewModel optShortEdge = m_DuplexFeatureVM.Options["psk:TwoSidedShortEdge"];
			IOptionViewModel optLongEdge = m_DuplexFeatureVM.Options["psk:TwoSidedLongEdge"];
						
			// Custom Duplex options for Booklet
			if (m_context.PrintQueueData.Features["vm:Binding"].Options["psk:Booklet"].IsSelected)
			{
				// In booklet mode, both icons are keyed off the long-edge option together with
				// orientation.
				optShortEdge.IconResourceIDObject = new IconResourceIDProvider(m_context, optLongEdge, VMOrientation, null, IconResourceIDProvider.GetFeatureSelectedOptionKey, null);
				optLongEdge.IconResourceIDObject = new IconResourceIDProvider(m_context, optLongEdge, VMOrientation, null, IconResourceIDProvider.GetFeatureSelectedOptionKey, null); 
				
				// Booklet mode adds a single entry. In landscape it is long edge labelled top
				// binding; otherwise it is short edge labelled left binding.
				if (VMOrientation != null && VMOrientation.Options["psk:Landscape"].IsSelectedToggle)
				{
					//Orientation = Landscape
					Options.Add(new CustomDisplayOptionProxyViewModel(this, optLongEdge, m_context.StringResources.GetStringResourceAsync("IDS_Duplex_Top_Binding").Result));
				}
				else
				{
					Options.Add(new CustomDisplayOptionProxyViewModel(this, optShortEdge, m_context.StringResources.GetStringResourceAsync("IDS_Duplex_Left_Binding").Result));
				}

				return;

			}

			// For N-up values "2" or "6", the icons and labels are swapped compared with the
			// default case. Each icon provider targets the opposite edge option. In landscape,
			// long edge becomes left binding and short edge becomes top binding.
			if ((m_context.PrintQueueData.Features["psk:DocumentNUp"].SelectedOption.Value).Equals("2")  || (m_context.PrintQueueData.Features["psk:DocumentNUp"].SelectedOption.Value).Equals("6"))
			{
				optShortEdge.IconResourceIDObject = new IconResourceIDProvider(m_context, optLongEdge, VMOrientation, null, IconResourceIDProvider.GetFeatureSelectedOptionKey, null); 
				optLongEdge.IconResourceIDObject = new IconResourceIDProvider(m_context, optShortEdge, VMOrientation, null, IconResourceIDProvider.GetFeatureSelectedOptionKey, null);

				if (VMOrientation != null && VMOrientation.Options["psk:Landscape"].IsSelectedToggle)
				{
					//Orientation = Landscape
					Options.Add(new CustomDisplayOptionProxyViewModel(this, optLongEdge, m_context.StringResources.GetStringResourceAsync("IDS_Duplex_Left_Binding").Result));
					// Example: in landscape with N-up 2, the list ends with long edge as "left"
					// and short edge as "top". This is the reverse of the default landscape order.
					Options.Add(new CustomDisplayOptionProxyViewModel(this, optShortEdge, m_context.StringResources.GetStringResourceAsync("IDS_Duplex_Top_Binding").Result));
				}
				else
				{
					// In portrait or unknown orientation with N-up 2 or 6, short edge is labelled
					// left binding and listed first.
					Options.Add(new CustomDisplayOptionProxyViewModel(this, optShortEdge, m_context.StringResources.GetStringResourceAsync("IDS_Duplex_Left_Binding").Result));
					Options.Add(new CustomDisplayOptionProxyViewModel(this, optLongEdge, m_context.StringResources.GetStringResourceAsync("IDS_Duplex_Top_Binding").Result));
				}
				return;
			}
			
			// All documents are not printed booklet-style
			optShortEdge.IconResourceIDObject = new IconResourceIDProvider(m_context, optShortEdge, VMOrientation, null, IconResourceIDProvider.GetFeatureSelectedOptionKey, null);
			optLongEdge.IconResourceIDObject = new IconResourceIDProvider(m_context, optLongEdge, VMOrientation, null, IconResourceIDProvider.GetFeatureSelectedOptionKey, null);
						
			if (VMOrientation != null && VMOrientation.Options["psk:Landscape"].IsSelectedToggle)
			{
				//Orientation = Landscape
				Options.Add(new CustomDisplayOptionProxyViewModel(this, optShortEdge, m_context.StringResources.GetStringResourceAsync("IDS_Duplex_Left_Binding").Result));
				Options.Add(new CustomDisplayOptionProxyViewModel(this, optLongEdge, m_context.StringResources.GetStringResourceAsync("IDS_Duplex_Top_Binding").Result));
			}
			else
			{
				//Orientation = Not Available, Indeterminate, Portrait
				Options.Add(new OptionProxyViewModel(this, optLongEdge, null, null));
				Options.Add(new OptionProxyViewModel(this, optShortEdge, null, null));
			}
        }

		/// <summary>
		/// Updates the selected option.
		/// </summary>
		protected void UpdateSelectedOption()
		{
			// Maps the duplex selection onto this list by option name. Any duplex value other than
			// the two two-sided options, including null, selects the psk:OneSided entry.
			if (m_DuplexFeatureVM.SelectedOption == m_DuplexFeatureVM.Options["psk:TwoSidedShortEdge"])
			{
				SelectedOption = Options["psk:TwoSidedShortEdge"];
			}
			else if (m_DuplexFeatureVM.SelectedOption == m_DuplexFeatureVM.Options["psk:TwoSidedLongEdge"])
			{
				SelectedOption = Options["psk:TwoSidedLongEdge"];
			}
			else
			{
				SelectedOption = Options["psk:OneSided"];
			}
		}

		protected void UpdateDisabledState()
		{
			bool bookletEnabled = m_context.PrintQueueData.Features["vm:Binding"].Options["psk:Booklet"].IsSelected;
			bool orientationIsPortrait = m_context.PrintQueueData.Features["psk:PageOrientation"].Options["psk:Portrait"].IsSelectedToggle;
			// Selects the short-edge entry when portrait is toggled on. Otherwise, including when
			// orientation is unknown, it selects the long-edge entry.
			SelectedOption = (orientationIsPortrait ? Options["psk:TwoSidedShortEdge"] : Options["psk:TwoSidedLongEdge"]);

		}
	}
}
