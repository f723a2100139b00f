/*
 * Edits document brightness through a temporary integer that the increment and decrement commands
 * step by one within the parameter's MinValue and MaxValue. Nothing reaches the
 * "lorriria:DocumentBrightness" parameter until Update is called. Initialize always selects the
 * BrightnessOn option and seeds the temporary value from the parameter. Update commits the
 * temporary value while BrightnessOn is selected and otherwise resets the parameter to its
 * default.
 */
using System.Windows.Input;
using Vallania.PrintSchema.Models;
using Vallania.PrintSchema.ViewModels;
using Vallania.Commands;

namespace Vallania.ALTAVIA.PrintSchema.ViewModels
{
	public class BrightnessFeatureViewModel : FeatureViewModelBase
	{
		#region private fields
		int m_TempBrightnessVal;
		
		/// <summary>
		/// Obtained with an "as" cast in Initialize, whose next line reads its Value, so the named
		/// parameter must be an integer parameter.
		/// </summary>
		IIntegerParameterViewModel m_BrightnessParameter;

		#endregion
	
		#region public properties
		public IIntegerParameterViewModel BrightnessParam {
			get {
				return m_BrightnessParameter;
			}
		}
		
		public int TempBrightnessVal {
			get {
				return m_TempBrightnessVal;
			}
			set {
				if (value != m_TempBrightnessVal) {
					m_TempBrightnessVal = value;
					OnPropertyChanged("TempBrightnessVal");
				}
			}
		}
		#endregion
		
		#region commands
		ICommand m_decCmd;
		ICommand m_incCmd;
		
		public ICommand DecrementValueCommand {
			get {
				// Each command is created on first access and cached; the command argument is
				// ignored.
				return m_decCmd ?? (m_decCmd = new RelayCommand<object>((v) => {
				                                                         	DecrementValue();
				                                                        } ));
			}
		}
		
		public ICommand IncrementValueCommand {
			get {
				return m_incCmd ?? (m_incCmd = new RelayCommand<object>((v) => {
				                                                        	IncrementValue();
				                                                        } ));
			}
		}
		#endregion
		
		#region public functions
		public override void Initialize(IFeatureModel model, IFeatureViewModel parent, 
		                                string name, object displayNameObj, 
		                                IContext context, object helpTextObj,
		                                string iconId = null)
		{
			base.Initialize(model, parent, name, displayNameObj, context, helpTextObj, iconId);
			// Any previous selection is replaced by BrightnessOn every time Initialize runs.
			SelectedOption = Options["lorriria:BrightnessOn"];	
			m_BrightnessParameter = context.PrintQueueData.Parameters["lorriria:DocumentBrightness"]
													as IIntegerParameterViewModel;
			m_TempBrightnessVal = m_BrightnessParameter.Value;													
		}
		
		public void Update()
		{
			if(Options["lorriria:BrightnessOn"].IsSelected)
			{
				m_BrightnessParameter.Value = m_TempBrightnessVal;
			}
			else
			{
				// When brightness is off, the edited value is discarded and the parameter returns
				// to DefaultValue; the temporary value itself is left unchanged.
				m_BrightnessParameter.Value = m_BrightnessParameter.DefaultValue;
			}
		}
		
		protected virtual void DecrementValue()
		{
			// Example: with MinValue 0, a value of 0 stays at 0 and a value of 1 becomes 0. The
			// change goes through the property, so the UI is notified.
			if (m_TempBrightnessVal - 1 >= m_BrightnessParameter.MinValue)
			{
				(this.TempBrightnessVal)--;
			}
		}
		
		protected virtual void IncrementValue()
		{
			// Mirrors the decrement: a value already at MaxValue is left unchanged.
			if (m_TempBrightnessVal + 1 <= m_BrightnessParameter.MaxValue)
			{
				(this.TempBrightnessVal)++;
			}
		}
		#endregion
	}
}
