/*
 * ShortcutDefault is the default entry: a copy of the user ticket taken at construction, under the
 * fixed key "Default", with a name read from a string resource on every access.
 */
namespace Vallania
{
    using System;
    using System.Xml.Linq;

    public class ShortcutDefault : ShortcutBase
    {
        public static string NAME_RESOURCE_ID = "ShortcutItemDefaults";

        public override string DisplayName
        {
            get
            {
                return this.Context.StringResources.GetStringResourceAsync(NAME_RESOURCE_ID).Result;
            }
        }

        public ShortcutDefault (IContext context) : base(context, Guid.NewGuid(), "Default", null, null)
        {
            m_ticket = new XElement(context.PrintQueueData.UserTicket);
        }
    }
}
