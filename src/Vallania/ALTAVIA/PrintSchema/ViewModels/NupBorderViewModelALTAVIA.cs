/*
 * Adds a change-notified DirtyIsChecked flag to the N-up borders feature. Validity depends on the
 * pending N-up value of a CombinationViewModelALTAVIA parent and is false when that value is "1".
 * UpdateConflicts only raises IsValid so that bindings re-read it.
 */
using Vallania.PrintSchema.ViewModels.NUp;


namespace Vallania.ALTAVIA.PrintSchema.ViewModels
{
	public class NupBorderViewModelALTAVIA : NUpBordersFeatureViewModel
	{
		private bool m_DirtyIsChecked;

		public bool DirtyIsChecked
		{
			get
			{
				return m_DirtyIsChecked;
			}
			set
			{
				if (value != m_DirtyIsChecked)
				{
					m_DirtyIsChecked = value;
					OnPropertyChanged("DirtyIsChecked");
				}
			}
		}

		public override bool IsValid
		{
			get
			{
				bool returnValue = true;

				// If the pending n-up value is 1, the Checkbox should be disabled.
				CombinationViewModelALTAVIA nupViewModel = Parent as CombinationViewModelALTAVIA;
				// Requires Parent to be a CombinationViewModelALTAVIA. The value read is the
				// pending N-up choice, not the applied one.
				var dirtyNupValue = nupViewModel.DirtySelectedOption.Value;

				if (dirtyNupValue.Equals("1"))
				{
					returnValue = false;
				}

				return returnValue;
			}
		}

		public void UpdateConflicts()
		{
			// Nothing is recomputed here; observers simply re-query the IsValid getter.
			OnPropertyChanged("IsValid");
		}
	}
}
