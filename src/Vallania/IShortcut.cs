using Vallania.Bidi;
using Vallania.PrintSchema;
using Vallania.PrintSchema.Models;
using Vallania.PrintSchema.ViewModels;

using System;
using System.Collections.Generic;
using System.Diagnostics.Contracts;
using System.ComponentModel;
using System.Xml.Linq;
using Vallania.PrintConfig.Types;


namespace Vallania
{
    using AVPair = KeyValuePair<string, string>;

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
