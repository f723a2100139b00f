/*
 * Keeps a driver resolution feature and psk:PageResolution pointing at matching options. The link
 * is a property bag entry keyed by this feature's base name plus an option's base name. Its text
 * is the page resolution option's base name without any leading underscore. The page resolution
 * feature is found only after the table build completes; from then on, each side's selection is
 * mirrored to the other, and lookup failures are ignored.
 */
using System;
using System.Linq;

namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// A FeatureViewModelBase that represents the ResolutionViewModel 
    /// </summary>
    public class ResolutionViewModel : FeatureViewModelBase
    {
        private IFeatureViewModel m_pageResolutionVM;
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
                UpdatePageResolution();
            }
        }

        protected override void InitializeSettings()
        {
            base.InitializeSettings();

            // The handler only subscribes to later changes and does not push the current selection
            // straight away.
            Context.PrintQueueData.TableBuildCompleted += (o, e) =>
            {
                m_pageResolutionVM = Context.PrintQueueData.Features["psk:PageResolution"];
                if (m_pageResolutionVM != null)
                {
                    m_pageResolutionVM.PropertyChanged += (s, ev) =>
                    {
                        if (ev.PropertyName.Equals("SelectedOption"))
                        {
                            UpdateCustomResolution();
                        }
                    };
                }
            };
        }

        protected virtual void UpdateCustomResolution()
        {
            if (m_pageResolutionVM != null)
            {
                try
                {
                    var resName = m_pageResolutionVM.SelectedOption.BaseName;
                    // Page resolution base names may start with "_" while the mapped text does
                    // not, so "_600" is compared as "600".
                    if (resName.StartsWith("_"))
                        resName = resName.Substring(1);
                    foreach (var opt in Options)
                    {
                        if (Context.PrintQueueData.DriverPropertyBag.GetString(this.BaseName + "." + opt.BaseName).Equals(resName))
                        {
                            // Setting SelectedOption also runs UpdatePageResolution toward the
                            // page resolution feature. Only the first matching option is taken.
                            SelectedOption = opt;
                            break;
                        }
                    }
                }
                catch (Exception)
                {
                    //do nothing
                }
            }
        }

        protected virtual void UpdatePageResolution()
        {
            if (m_pageResolutionVM != null)
            {
                try
                {

                    var pgResText = Context.PrintQueueData.DriverPropertyBag.GetString(this.BaseName + "." + SelectedOption.BaseName);
                    int parsed = -1;
                    // Text that starts with a digit gets the underscore back, so a mapped "600"
                    // finds option "_600".
                    if (int.TryParse(pgResText[0].ToString(), out parsed))
                        pgResText = "_" + pgResText;

                    // SingleOrDefault throws when two options share a base name, and the catch
                    // then leaves the selection unchanged.
                    var opt = m_pageResolutionVM.Options.Where(v => v.BaseName == pgResText).SingleOrDefault();
                    if (opt != null)
                    {
                        m_pageResolutionVM.SelectedOption = opt;
                    }


                }
                catch (Exception)
                {
                    //do nothing
                }
            }
        }





    }
}
