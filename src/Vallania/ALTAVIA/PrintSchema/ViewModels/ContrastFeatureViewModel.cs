using Vallania.Commands;
using Vallania.PrintSchema.Models;
using Vallania.PrintSchema.ViewModels;
using System.Windows.Input;

namespace Vallania.ALTAVIA.PrintSchema.ViewModels
{
    public class ContrastFeatureViewModel : FeatureViewModelBase
    {
        private int m_TempContrastVal;

        private IIntegerParameterViewModel m_ContrastParameter;

        /// <summary>
        /// Gets the "lorriria:DocumentContrast" parameter
        /// </summary>
        public IIntegerParameterViewModel ContrastParam
        {
            get
            {
                return m_ContrastParameter;
            }
        }
        /// <summary>
        /// Gets the temp contrast value property
        /// </summary>
        public int TempContrastVal
        {
            get
            {
                return m_TempContrastVal;
            }
            set
            {
                if (value != m_TempContrastVal)
                {
                    m_TempContrastVal = value;
                    this.OnPropertyChanged("TempContrastVal");
                }
            }
        }

        #region Constructeurs
        /// <summary>
        /// ctor
        /// </summary>
        public ContrastFeatureViewModel()
        {
            
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Initialize this feature's view model. This should be called before any other method.
        ///     Overriding this method is recommended for inserting tasks required to initialize a view model.
        /// </summary>
        public override void Initialize(IFeatureModel model, IFeatureViewModel parent, string name, object displayNameObj, IContext context, object helpTextObj, string iconId = null)
        {

            base.Initialize(model, parent, name, displayNameObj, context, helpTextObj, iconId);

            this.SelectedOption = base.Options["lorriria:ContrastOn"];

            this.m_ContrastParameter = context.PrintQueueData.Parameters["lorriria:DocumentContrast"] as IIntegerParameterViewModel;
            this.m_TempContrastVal = this.m_ContrastParameter.Value;            
        }
        #endregion

        public ICommand DecrementValueCommand
        {
            get
            {
                if (this.m_decCmd == null)
                {
                    m_decCmd = new RelayCommand<object>(
                      (v) =>
                      {
                          this.DecrementValue();
                      }
                    );
                }
                return m_decCmd;
            }
        }
       

        public ICommand IncrementValueCommand
        {
            get
            {
                if (this.m_incCmd == null)
                {
                    this.m_incCmd = new RelayCommand<object>(
                      (v) =>
                      {
                          this.IncrementValue();
                      }
                    );
                }
                return this.m_incCmd;
            }
        }

        public void Update()
        {
            if (this.Options["lorriria:ContrastOn"].IsSelected)
            {
                //if customized differentlly
                this.m_ContrastParameter.Value = this.m_TempContrastVal;
            }
            else
            {
                //if the contast is off - set to default

                this.m_ContrastParameter.Value = this.m_ContrastParameter.DefaultValue;
            }
        }
        /// <summary>
        /// Handles a decrement button click in the dialog
        /// Lowers the temporary contrast value by one if it stays at or above the minimum
        /// </summary>
        protected virtual void DecrementValue()
        {
         if((this.m_TempContrastVal-1) >= this.m_ContrastParameter.MinValue)
         {
            this.TempContrastVal--;
             
        }
        }
       

        /// <summary>
        /// Handles an increment button click in the dialog
        /// Raises the temporary contrast value by one if it stays at or below the maximum
        /// </summary>
        protected virtual void IncrementValue()
        {
            if ((this.m_TempContrastVal + 1) <= this.m_ContrastParameter.MaxValue)
            {
                this.TempContrastVal++;

            }
        }
        private ICommand m_decCmd;
        private ICommand m_incCmd;
    }
}
