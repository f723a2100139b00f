namespace Vallania.DriverProperties
{
    using Vallania.PrinterExtension.Serialization;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Xml.Serialization;

    /// <summary>
    /// Driver property holder.
    /// For all properties sent from driver. Currently the value is just string.
    /// </summary>
    public static class DriverProperties
    {
        #region Public Methods

        /// <summary>
        /// Deserialize XML element to Generic Type T.
        /// </summary>
        /// <typeparam name="T">The type to deserialize.</typeparam>
        /// <param name="context">The context.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        public static T Fetch<T>(this IContext context, string propertyName)
        {
            T rv = default(T);
            string xmlData = null;
            try
            {
                if (context != null && GetStringFromDriverPropertyBag(context, propertyName, out xmlData, null))
                {
                    if (!string.IsNullOrEmpty(xmlData))
                    {
                        rv = XmlSerialization.DeserializeString<T>(xmlData, null);
                    }
                }
            }
            catch (Exception)
            {
            }

            return rv;
        }

        /// <summary>
        /// Gets the serialized string from driver property bag.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="propertyName">Name of the property.</param>
        /// <param name="value">The value.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        public static bool GetStringFromDriverPropertyBag(IContext context, string propertyName, out string value, string defaultValue = null)
        {
            bool rv = true;
            value = defaultValue;

            try
            {
                value = context.PrintQueueData.DriverPropertyBag.GetString(propertyName);
                rv = (value != null);
            }
            catch
            {
                rv = false;
            }

            return rv;
        }

        #endregion
    }

    /// <summary>
    /// This maps the DeviceInstallableOptions XML:
    /// <c>
    ///     <![CDATA[
    ///   <DeviceInstallableOptions>
    ///     <DeviceOptions>
    ///       <Device Name="ColorFox" StringID="IDS_COLOR_FOX"/>
    ///       <Device Name="MonoFox" StringID="IDS_MONO_FOX"/>
    ///     </DeviceOptions>
    ///   </DeviceInstallableOptions>
    ///     ]]>
    /// </c>
    /// </summary>
    [XmlRoot("DeviceInstallableOptions")]
    public class DeviceInstallableOptions
    {
        #region Static Methods

        /// <summary>
        /// The DriverProperty instance.
        /// </summary>
        private static DeviceInstallableOptions INSTANCE;

        /// <summary>
        /// The DriverProperty key name for the <see cref="DeviceInstallableOptions"/>.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1051:DoNotDeclareVisibleInstanceFields", Justification="This is not meant to be visible")]
        public const string PROPERTYNAME = "DeviceInstallableOptions";

        /// <summary>
        /// Fetches the DeviceOptions from Context.
        /// Inject this method in GetCurrentConfiguration method or anywhere where the context parameter is sent.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public static DeviceInstallableOptions Fetch(IContext context)
        {
            if (INSTANCE == null)
            {
                if ((INSTANCE = DriverProperties.Fetch<DeviceInstallableOptions>(context, PROPERTYNAME)) == null)
                {
                    INSTANCE = new DeviceInstallableOptions();
                }
            }

            return INSTANCE;
        }
        #endregion

        #region Classes

        /// <summary>
        /// DeviceOption entity (tag).
        /// </summary>
        [XmlRoot("Device")]
        public class Device
        {
            /// <summary>
            /// The installable name of the device, used for Config:{Device.Name}.
            /// </summary>
            string m_installableName;

            /// <summary>
            /// Gets the name of the installable.
            /// </summary>
            /// <value>
            /// The name of the installable.
            /// </value>
            [XmlIgnore]
            public string InstallableName
            {
                get { return this.m_installableName ?? (this.m_installableName = "Config:" + this.Name); }
            }

            /// <summary>
            /// Gets or sets the name of the device.
            /// </summary>
            /// <value>
            /// The name of the device.
            /// </value>
            [XmlAttribute("Name")]
            public string Name { get; set; }

            /// <summary>
            /// Gets or sets the string resource ID.
            /// </summary>
            /// <value>
            /// The string resource ID.
            /// </value>
            [XmlAttribute("StringID")]
            public string StringID { get; set; }
        }

        #endregion

        #region Properties and Fields

        /// <summary>
        /// Gets or sets the device options.
        /// </summary>
        /// <value>
        /// The device options.
        /// </value>
        [XmlArray("DeviceOptions"), XmlArrayItem("Device")]
        public List<Device> DeviceOptions { get; set; } = new List<Device>();

        #endregion
    }


}
