/*
 * Keeps a page-scale feature and its integer parameter lorriria:PageScalingScale5 in step in both
 * directions. Setting the text value writes the parameter, then picks lorriria:None for 100 or
 * lorriria:CustomSquare for any other value. Choosing None writes the parameter's default back
 * through the same text setter. Changes made to the parameter from elsewhere are followed only
 * after Initialize has hooked its Value notification.
 */
using Vallania.PrintSchema.Models;
using System;

namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
	/// A PropertyViewModelBase that represents the PageScaling.Scale5 Feature
	/// </summary>
	public class PageScaleViewModelVer2: PageScaleViewModel
    {
        /// <summary>
        /// Looked up lazily and cached; a null lookup is retried on the next read.
        /// </summary>
        private IIntegerParameterViewModel m_PageScaleParam = null;

        /// <summary>
        /// Gets the PageScale Parameter
        /// </summary>
        public virtual IIntegerParameterViewModel PageScaleParam
        {
            get
            {
                if (m_PageScaleParam == null)
                {
                    m_PageScaleParam = (IIntegerParameterViewModel)Context.PrintQueueData.Parameters["lorriria:PageScalingScale5"];
                }
                return m_PageScaleParam;
            }
        }

        /// <summary>
        /// Gets or sets the page scaling value
        /// </summary>
        public virtual string PageScalingScaleValue
        {
            get
            {
                return PageScaleParam.Value.ToString();
            }
            set
            {
                try
                {
                    // Only the part before the first dot is converted, so "150.7" sets 150. Text
                    // that fails to convert is ignored, and the parameter keeps its old value.
                    PageScaleParam.Value = Convert.ToInt32(value.Split('.')[0]);
                }
                catch (Exception)
                {
                }
                // The option is chosen from the parameter's value after the write, not from the
                // input text.
                if (PageScaleParam.Value.ToString().Equals("100") == true)
                {
                    // Comparing before assigning keeps this setter and the SelectedOption setter,
                    // which writes back here, from calling each other endlessly.
                    if (SelectedOption != Options["lorriria:None"])
                    {
                        SelectedOption = Options["lorriria:None"];
                    }
                }
                else
                {
                    if (SelectedOption != Options["lorriria:CustomSquare"])
                    {
                        SelectedOption = Options["lorriria:CustomSquare"];
                    }

                }

                OnPropertyChanged("PageScalingScaleValue");
            }
        }

        /// <summary>
        /// Gets or sets the selected option
        /// </summary>
        public override IOptionViewModel SelectedOption
        {
            get
            {
                return base.SelectedOption;
            }
            set
            {
                base.SelectedOption = value;
                if (value.Name.Equals("lorriria:None") == true)
                {
                    // Choosing None resets the scale to the parameter's default by going through
                    // the text setter.
                    if (PageScaleParam.DefaultValue.ToString().Equals(PageScalingScaleValue) == false)
                    {
                        PageScalingScaleValue = PageScaleParam.DefaultValue.ToString();
                    }
                }
                else
                {
                    if (PageScaleParam.Value.ToString().Equals(PageScalingScaleValue) == false)
                    {
                        PageScalingScaleValue = PageScaleParam.Value.ToString();
                    }
                }
            }
        }

        public override void Initialize(IFeatureModel model, IFeatureViewModel parent, string name, object displayNameObj, IContext context, object helpTextObj, string iconId = null)
        {
            base.Initialize(model, parent, name, displayNameObj, context, helpTextObj, iconId);
            var p = PageScaleParam;
            if (p != null)
            {
                // Every change to the parameter's Value is pushed through the text setter,
                // including changes made outside this view model, so the option and the
                // PageScalingScaleValue notification follow it.
                p.PropertyChanged += (o, e) =>
                {
                    if (e.PropertyName.Equals("Value"))
                    {
                        PageScalingScaleValue = p.Value.ToString();
                    }
                };
            }
        }
    }
}
