/*
 * Wraps one device installable option for display, exposing its localized name and a localized
 * installed-or-available state. Both strings are computed on first read and then kept, so later
 * changes to the queue property bag or string resources are not reflected.
 */
using static Vallania.DriverProperties.DeviceInstallableOptions;
using System;

namespace Vallania.PrintSchema.ViewModels
{
    public class DeviceInstallableOptionViewModel : ObservableDisposableObject
    {
        public string DisplayName { get { return m_localizedNameStr.Value; } }
        public string StateValue { get { return m_localizedStateStr.Value; } }

        private IContext m_context = null;
        private Device m_devOption = null;

        private System.Lazy<string> m_localizedNameStr = null;
        private System.Lazy<string> m_localizedStateStr = null;

        public DeviceInstallableOptionViewModel(IContext context, Device devOption)
        {
            if (null == (m_context = context))
                throw new ArgumentNullException("A valid context must be provided");

            if (null == (m_devOption = devOption))
                throw new ArgumentNullException("A valid device installable option must be provided");

            // The state comes from the queue property bag entry named by the option's
            // InstallableName. Only the exact value NotInstalled yields IDS_AVAILABLE; a missing
            // entry or any other value yields IDS_INSTALLED.
            m_localizedStateStr = new Lazy<string>(() =>
            {
                string result = null;

                // Get the installable status value and convert to installed/available type
                string installableStatusValue = m_context.PrintQueueData.QueuePropertyBag.TryGet<string>(m_devOption.InstallableName, null);
                if ((null != installableStatusValue) && (installableStatusValue.Equals("NotInstalled")))
                {
                    result = m_context.StringResources.GetStringResourceAsync("IDS_AVAILABLE").Result;
                }
                else
                {
                    result = m_context.StringResources.GetStringResourceAsync("IDS_INSTALLED").Result;
                }

                return result;
            });

            m_localizedNameStr = new Lazy<string>(() =>
            {
                // Falls back to the option's plain Name when no string resource comes back for its
                // StringID.
                return m_context.StringResources.GetStringResourceAsync(m_devOption.StringID).Result ?? m_devOption.Name;
            });
        }

        protected override void DisposeResources(bool disposing)
        {
            this.m_context = null;
            this.m_devOption = null;
        }
    }
}
