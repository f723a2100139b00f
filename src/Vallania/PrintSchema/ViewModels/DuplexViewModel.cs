/*
 * Defines the XML shape of the manual duplex instructions stored in the driver property bag, and
 * the duplex feature view model that reads them. The feature wraps every model option in a
 * DuplexOptionViewModel and picks its display name by whether the two-sided long edge option is
 * manual. It re-announces instruction visibility whenever the selection changes. The instructions
 * are deserialized on first read of UIInfo, with each string resource ID replaced in place by its
 * localized text.
 */
using Vallania.PrintConfig.Exceptions;
using Vallania.PrintSchema.Models;
using Vallania.PrinterExtension.Serialization;
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Vallania.PrintSchema.ViewModels
{
    /// <summary>
    /// Maps a ManualDuplexInfo root element holding one UserInfo element and a UserInfoIcons list.
    /// UserInfo carries StringID and StringPart2ID attributes, and each UserInfoIcon element
    /// carries IconID and StringID attributes.
    /// </summary>
    [XmlRoot("ManualDuplexInfo")]
    public class ManualDuplexInfo
    {
        [XmlRoot("UserInfo")]
        public class UserInfo
        {

            [XmlAttribute("StringID")]
            public string StringID
            {
                get;
                set;
            }

            [XmlAttribute("StringPart2ID")]
            public string StringPart2ID
            {
                get;
                set;
            }
        }

        [XmlRoot("UserInfoIcon")]
        public class UserInfoIcon
        {

            [XmlAttribute("IconID")]
            public string IconID
            {
                get;
                set;
            }

            [XmlAttribute("StringID")]
            public string StringID
            {
                get;
                set;
            }

        }


        [XmlElement("UserInfo", Type = typeof(UserInfo))]
        public UserInfo StringResourceID
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the same list instance as UIInfoIcons, so changes made through either are
        /// shared.
        /// </summary>
        public List<UserInfoIcon> Icons { get { return this.UIInfoIcons; } }

        [XmlArray("UserInfoIcons")]
        [XmlArrayItem("UserInfoIcon")]
        public List<UserInfoIcon> UIInfoIcons = new List<UserInfoIcon>();

    };

    public class DuplexViewModel : FeatureViewModelBase
    {
        /// <summary>
        /// True unless the selected option is a duplex option that is not in manual mode.
        /// </summary>
        public bool IsManualDuplexInstructionVisible
        {
            get
            {
                // Visible by default since this feature is the manual duplex feature by default,
                // however, the SelectedOption type should be passed in for derived types or
                // overrides
                var isVisible = true;

                // If this is the duplex option, but with a primary feature type, this mode
                // should be used to determine the manual/automatic state
                var duplexOption = this.SelectedOption as DuplexOptionViewModel;
                // Any selection that is not a DuplexOptionViewModel, including null, leaves the
                // instructions visible; a duplex option shows them only in Manual mode.
                if (null != duplexOption)
                {
                    isVisible = duplexOption.IsManualDuplex;
                }

                return isVisible;
            }
        }

        public override IOptionViewModel SelectedOption
        {
            get
            {
                return base.SelectedOption;
            }
            set
            {
                // Show/Hide the help text
                base.SelectedOption = value;
                // Bindings on IsManualDuplexInstructionVisible are refreshed here because that
                // value is derived from SelectedOption and raises no change of its own.
                this.OnPropertyChanged("IsManualDuplexInstructionVisible");
            }
        }

        public override string DisplayName
        {
            get {
                // The manual-or-not decision rests only on the psk:TwoSidedLongEdge option. If
                // that option is missing, is not a duplex option or is not in Manual mode, or the
                // manual duplex feature is absent, the GB_DUPLEX string is used.
                DuplexOptionViewModel twosidedOption = this.Options["psk:TwoSidedLongEdge"] as DuplexOptionViewModel;
                IFeatureViewModel manualDuplex = this.Context.PrintQueueData.Features["lorriria:JobManualDuplex"];
                if ((twosidedOption != null) &&
                    (twosidedOption.Mode == ViewModels.DuplexMode.Manual) &&
                        manualDuplex != null)
                {
                    return manualDuplex.DisplayName;
                }

                // Not a manual optional, so return the base display name
                return this.Context.StringResources.GetStringResourceAsync("GB_DUPLEX").Result;

            }
        }

        private ManualDuplexInfo m_UIInfo = null;
        public ManualDuplexInfo UIInfo
        {
            get
            {
                // Nothing is cached while the property is empty or while one of the caught
                // exceptions occurs, so each read retries the load.
                if (this.m_UIInfo == null)
                 {
                    try
                    {
                        const string MANUALDUPLEX_PROPSTRNAME = "ManualDuplexInfo";

                        string userInfoStr = this.Context.PrintQueueData.DriverPropertyBag.TryGet(MANUALDUPLEX_PROPSTRNAME, string.Empty);
                        if (!string.IsNullOrEmpty(userInfoStr))
                        {
                            // From here on, StringID, StringPart2ID and each icon's StringID hold
                            // localized text rather than resource IDs, so they must not be looked
                            // up again.
                            this.m_UIInfo = ((XmlSerialization.DeserializeString<ManualDuplexInfo>(userInfoStr)));

                            if (m_UIInfo.StringResourceID?.StringID != null)
                                m_UIInfo.StringResourceID.StringID = this.Context.StringResources.GetStringResourceAsync(m_UIInfo.StringResourceID.StringID).Result;

                            if (m_UIInfo.StringResourceID?.StringPart2ID != null)
                            {
                                m_UIInfo.StringResourceID.StringPart2ID = this.Context.StringResources.GetStringResourceAsync(m_UIInfo.StringResourceID.StringPart2ID).Result;
                                // The second part is appended to the first. For example, parts
                                // resolving to 'Turn the pages' and ' over' leave StringID as
                                // 'Turn the pages over'.
                                m_UIInfo.StringResourceID.StringID = m_UIInfo.StringResourceID.StringID + m_UIInfo.StringResourceID.StringPart2ID;
                            }

                            foreach (ManualDuplexInfo.UserInfoIcon item in m_UIInfo.UIInfoIcons)
                            {
                                if (item.StringID != null)
                                    item.StringID = this.Context.StringResources.GetStringResourceAsync(item.StringID).Result;
                            }

                        }
                    }
                    catch (PropertyNotFoundException)
                    {
                    }
                    catch (InvalidOperationException)
                    {
                    }
                 }
                return m_UIInfo;
            }
        }

        protected override void PopulateOptions()
        {
            this.Options = this.BuildOptionList();

            if (null != this.Model)
            {
                foreach (IOptionModel model in this.Model.Options)
                {
                    DuplexOptionViewModel o = new DuplexOptionViewModel();
                    Overrides.IViewModelOverrideObjects overrideObjects = this.Context.PrintQueueData.ViewModelFactory.GetOverrideObjects(this.Context, model);
                    string imageResourceID = this.Context.PrintQueueData.GetImageResourceIDForModel(
                                this.Context,
                                model,
                                Vallania.DriverProperties.ElementHint.option);
                    // Display name and help text come from the factory's override objects and the
                    // icon from the queue data. The option type is always DuplexOptionViewModel,
                    // so mode parsing applies to every option.
                    o.Initialize(model, this, name: null, displayNameObj: overrideObjects.DisplayNameObj, context: this.Context, helpTextObj: overrideObjects.HelpTextObj, iconId: imageResourceID);
                    this.Options.Add(o);
                }
            }
        }
    }
}
