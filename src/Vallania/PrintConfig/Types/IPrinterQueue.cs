/*
 * A printer queue with a native handle and a name. SendBidiQuery returns nothing, and replies
 * arrive through the OnBidiResponseReceived event.
 */
using System;

using Vallania.PrintConfig.Adapters;

namespace Vallania.PrintConfig.Types
{
    public interface IPrinterQueue : IDisposable
    {
        event EventHandler<PrinterQueueEventArgs> OnBidiResponseReceived;

        IntPtr Handle { get; }
        string Name { get; }

        IPrinterPropertyBag GetProperties();
        void SendBidiQuery(string query);
    }
}
