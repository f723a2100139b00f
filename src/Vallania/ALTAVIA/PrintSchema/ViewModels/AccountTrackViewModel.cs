/*
 * Holds the account-tracking on/off state and a department code as editable copies, separate from
 * the feature's "lorriria:On" option and the "lorriria:JobAccountingDeptCode" parameter.
 * Initialize reads the current values in, the UI edits the copies, CanBeSavedNow validates them,
 * and Update writes them back.
 */
using Vallania.PrintSchema.Models;
using Vallania.PrintSchema.ViewModels;

namespace Vallania.ALTAVIA.PrintSchema.ViewModels
{
	public class AccountTrackViewModel : FeatureViewModelBase
	{
	    #region private fields
		private bool m_AccountTrackIsOn;
		private string m_AccountTrackDeptCode = string.Empty;
		private IParameterViewModel m_DeptCodeParameter = null;
		#endregion

		#region public properties
		public bool AccountTrackIsOn {
			get {
				return m_AccountTrackIsOn;
			}
			set {
				if (value != m_AccountTrackIsOn) {
					m_AccountTrackIsOn = value;
					OnPropertyChanged("AccountTrackIsOn");
					OnPropertyChanged("CanBeSavedNow");
				}
			}
		}

		/// <summary>
		/// Changing the code raises a notification only for CanBeSavedNow, not for this property.
		/// </summary>
		public string AccountTrackDeptCode {
			get {
				return m_AccountTrackDeptCode;
			}
			set {
				if (value != m_AccountTrackDeptCode) {
					m_AccountTrackDeptCode = value;
					OnPropertyChanged("CanBeSavedNow");
				}
			}
		}

		/// <summary>
	    /// Is the current model valid state and can be saved..
	    /// </summary>
	    public bool CanBeSavedNow
	    {
	        get
	        {
	            // Examples: tracking off with any code gives true, on with "123" gives true, and
	            // on with "12" gives false.
	            if (!AccountTrackIsOn || AccountTrackDeptCode.Length == 3)
	            {
	                return true;
	            }

	            return false;
	        }
	    }
		#endregion

		#region public functions
		public override void Initialize(IFeatureModel model, 
		                                IFeatureViewModel parent, string name,
		                                object displayNameObj, IContext context, object helpTextObj,
		                                string iconId = null)
		{
			base.Initialize(model, parent, name, displayNameObj, context, helpTextObj, iconId);
			// Initialize must run before Update, because Update writes through this parameter.
			m_DeptCodeParameter = context.PrintQueueData.Parameters["lorriria:JobAccountingDeptCode"];
			m_AccountTrackIsOn = Options["lorriria:On"] == SelectedOption;
			if (m_AccountTrackIsOn)
			{
				// The code is copied only when tracking is on; otherwise it stays empty.
				m_AccountTrackDeptCode = m_DeptCodeParameter.Value.ToString();
			}
		}
		
		public void Update()
		{
			// Update pushes the toggle into the option and then reads the option's IsSelected, so
			// turning tracking off clears the parameter to an empty string.
			Options["lorriria:On"].IsSelectedToggle = m_AccountTrackIsOn;
			if(Options["lorriria:On"].IsSelected)
			{
				m_DeptCodeParameter.Value = m_AccountTrackDeptCode;
			}
			else
			{
				m_DeptCodeParameter.Value = string.Empty;
			}
		}
		#endregion
	}
}
