/*
 * ShortcutModified stands for unsaved edits to the ticket. It captures the user ticket when it is
 * unselected and drops it on Reset. It counts as valid while it holds a ticket or is the selected
 * shortcut.
 */
namespace Vallania
{
    using System;
    using System.Xml.Linq;

    public class ShortcutModified : ShortcutBase
    {
        public static string NAME_RESOURCE_ID = "ShortcutItemCustom";

        public override string DisplayName
        {
            get
            {
                return this.Context.StringResources.GetStringResourceAsync(NAME_RESOURCE_ID).Result;
            }
        }

        public override bool IsValid
        {
            get
            {
                return (Ticket != null || m_context.PrintQueueData.Shortcuts.Selected == this);
            }
        }

        public ShortcutModified (IContext context) : base(context, Guid.NewGuid(), "Modified", null, null)
        {
        }

        public void Reset ()
        {
            m_ticket = null;
            OnPropertyChanged("IsValid");
        }

        public override void OnSelect ()
        {
            base.OnSelect();
            // The selection setter clears TicketChanged before calling OnSelect, so this sets it
            // back for the modified entry.
            m_context.PrintQueueData.Shortcuts.TicketChanged = true;

            OnPropertyChanged("IsValid");
        }

        public override void OnUnselect ()
        {
            // Keeps a copy of the edited ticket, so selecting this entry again restores those
            // edits through base.OnSelect.
            m_ticket = new XElement(m_context.PrintQueueData.UserTicket);
            OnPropertyChanged("IsValid");
        }
    }
}
