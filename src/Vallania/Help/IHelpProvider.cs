/*
 * Maps an element name to its help text; the provider is disposable.
 */
using System;

namespace Vallania.Help
{
    public interface IHelpProvider : IDisposable
    {
        string GetHelpString(string element);
    }
}
