using Vallania.Help;
using Vallania.Localization;

namespace Vallania.Example
{
    /// <summary>
    /// Gives the help text of an element from the string resources.
    /// </summary>
    public class ConsoleHelpProvider : BaseHelpProvider
    {
        private readonly IStringResourceLocalizer m_strings;

        public ConsoleHelpProvider(IStringResourceLocalizer strings)
        {
            m_strings = strings;
        }

        public override string GetHelpString(string element)
        {
            string help;
            return m_strings.GetStringResource(element, out help) ? help : null;
        }
    }
}
