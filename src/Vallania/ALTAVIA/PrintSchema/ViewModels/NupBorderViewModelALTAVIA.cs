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
				CombinationViewModelALTAVIA dirtyBooklet = Parent as CombinationViewModelALTAVIA;
				var dirtyBookletValue = dirtyBooklet.DirtySelectedOption.Value;

				if (dirtyBookletValue.Equals("1"))
				{
					returnValue = false;
				}

				return returnValue;
			}
		}

		public void UpdateConflicts()
		{
			OnPropertyChanged("IsValid");
		}
	}
}
