using Vallania.PrintSchema.ViewModels;

namespace Vallania.ALTAVIA.PrintSchema.ViewModels
{
    internal class CustomDisplayOptionProxyViewModel : OptionProxyViewModel
    {
        public override string DisplayName
        {
            get
            {
                // A null or empty custom text falls back to the base name, so such a proxy shows
                // the same name as a plain OptionProxyViewModel.
                if (string.IsNullOrEmpty(m_Display))
                {
                    return (base.DisplayName);
                }
                else
                {
                    return m_Display;
                }
            }
        }

        private string m_Display;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomDisplayOptionProxyViewModel" /> class.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="targetOption">The target option.</param>
        /// <param name="display">The display name to show instead of the target's.</param>
        public CustomDisplayOptionProxyViewModel(IFeatureViewModel parent, IOptionViewModel targetOption, string display) : base(parent, targetOption)
        {
            // Stored without checks; any null or empty value is handled by the DisplayName
            // fallback.
            m_Display = display;
        }
    }
}
