/*
 * Represents one duplex option and ties it to the separate lorriria:JobManualDuplex feature. The
 * duplex mode is read from the model's capabilities during settings setup. When that mode is
 * Manual, or the option's base name is OneSided, the matching manual duplex option is looked up
 * and cached, and selecting this option selects that manual option first.
 */
using System;
using System.Xml.Linq;

namespace Vallania.PrintSchema.ViewModels
{
    public class DuplexOptionViewModel : OptionViewModelBase
    {

        private IOptionViewModel m_manualDuplexOption;

        /// <summary>
        /// Depends on Mode, which is set only once InitializeSettings has run; before that it holds
        /// the enum's default value.
        /// </summary>
        public virtual bool IsManualDuplex
        {
            get { return this.Mode == ViewModels.DuplexMode.Manual; }
        }

        /// <summary>
        /// Will select the manual duplex option before selecting this option if this
        /// is a manual duplex option
        /// </summary>
        public override bool IsSelected
        {
            get
            {
                return base.IsSelected;
            }

            set
            {
                // The manual option is selected only when this option is being turned on;
                // deselecting this option leaves the manual option untouched.
                if (value)
                {
                    // Manual duplex being enabled.
                    //
                    if (IsManualDuplex || BaseName == "OneSided")
                    {
                        // Lookup the manual duplex command
                        var cmd = this.Context.PrintQueueData.Features["lorriria:JobManualDuplex"];
                        if (null != cmd)
                        {
                            var option = ManualDuplexOption;
                            if (null != option)
                            {
                                option.IsSelected = true;
                            }
                        }
                    }
                }

                // The base selection is applied after the manual duplex option, so it is set last
                // whether or not a manual option was found.
                base.IsSelected = value;
            }
        }

        public virtual IOptionViewModel ManualDuplexOption
        {
            get
            {
                if (IsManualDuplex || BaseName == "OneSided")
                {
                    // The lookup result is cached. If the feature is absent or has no matching
                    // option, the field stays null and the lookup is retried on the next read.
                    if (null == m_manualDuplexOption)
                    {
                        // Lookup the manual duplex command
                        var cmd = this.Context.PrintQueueData.Features["lorriria:JobManualDuplex"];
                        if (null != cmd)
                        {
                            // Maps base names to manual options, e.g. TwoSidedShortEdge to
                            // lorriria:ManualShortEdge. Any other base name throws, which can only
                            // be reached by a Manual-mode option while the manual duplex feature
                            // exists.
                            switch (BaseName)
                            {
                                case "OneSided":
                                    {
                                        m_manualDuplexOption = cmd.Options["lorriria:ManualSimplex"];
                                        break;
                                    }
                                case "TwoSidedLongEdge":
                                    {
                                        m_manualDuplexOption = cmd.Options["lorriria:ManualLongEdge"];
                                        break;
                                    }
                                case "TwoSidedShortEdge":
                                    {
                                        m_manualDuplexOption = cmd.Options["lorriria:ManualShortEdge"];
                                        break;
                                    }
                                default:
                                    {
                                        throw new Exception("Invalid base name");
                                    }
                            }
                        }
                    }
                }

                return m_manualDuplexOption;
            }
        }

        /// <summary>
        /// The duplex mode of this option.
        /// </summary>
        public virtual DuplexMode Mode { get; protected set; }

        /// <summary>
        /// Initializes the duplex mode from the model's capabilities. Values that
        /// cannot be parsed are set to Unknown
        /// </summary>
        protected virtual void InitializeDuplexMode()
        {
            if (null == this.Model)
                throw new ArgumentNullException("Model can't be null");

            if (null == this.Model.Caps)
                throw new ArgumentNullException("The model is missing the required capabilities");

            var qualifiedDuplexModeName = Constants.ScoredProperties.PSK.DuplexMode;

            XElement duplexMode = this.Model.Caps.GetScoredProperty(qualifiedDuplexModeName);

            DuplexMode parsedMode = DuplexMode.Unknown;

            // Enum.TryParse sets the out value to the enum's default on failure, so the explicit
            // reset keeps unparsable values at Unknown. With no scored property at all, the
            // initial Unknown is kept.
            if ((null != duplexMode) && (false == Enum.TryParse<DuplexMode>(duplexMode.GetValueString(), out parsedMode)))
            {
                parsedMode = DuplexMode.Unknown;
            }

            this.Mode =  parsedMode;
        }

        protected override void InitializeSettings()
        {
            base.InitializeSettings();
            // Runs after the base setup. The mode must be set before IsManualDuplex or
            // ManualDuplexOption is read.
            InitializeDuplexMode();
        }
    }
}
