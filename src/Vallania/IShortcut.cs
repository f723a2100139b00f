/*
 * Describes a shortcut: its identity (Id, Key), display and help text, resource ids, whether it is
 * valid and mutable, the property bag it comes from and its ticket XML. OnSelect and OnUnselect
 * are called when it is selected or unselected.
 */
using System;
using System.Xml.Linq;


namespace Vallania
{
    public interface IShortcut
    {
        IContext Context { get; }
        string DisplayName { get; }
        string HelpText { get; }
        Guid Id { get; }
        bool IsValid { get; }
        bool IsMutable { get; }
        String Key { get; }
        PropertyBagType Source { get; }
        XElement Ticket { get; }
        string NameResourceID { get; }
        string ResourcePath { get; }

        string ToString();

        void OnSelect();
        void OnUnselect();
    }
}
