/*
 * Interfaces for printer extension objects. A context gives a printer queue, a ticket and the
 * driver and user property bags. Event args extend a context with the reason, the bidi
 * notification, the calling application, window details and a request that is completed or
 * cancelled. A collection holds contexts by uint position.
 */
using System;
using System.Collections;

namespace Vallania.PrintConfig.Types
{
    public interface IPrinterBidiSetRequestCallback
    {
        /// <summary>
        /// Receives the response text together with a status code that uses the HRESULT convention.
        /// </summary>
        void Completed(string response, int hrStatus);
    }

    public interface IPrinterExtensionAsyncOperation
    {
        void Cancel();
    }

    public interface IPrinterExtensionContext : IComWrapper
    {
        IPrinterPropertyBag DriverPropertyBag { get; }
        IPrinterQueue PrinterQueue { get; }
        IPrintSchemaTicket PrintSchemaTicket { get; }
        IPrinterPropertyBag UserPropertyBag { get; }
    }

    public interface IPrinterExtensionContextCollection
    {
        uint Count { get; }

        /// <summary>
        /// Positions are unsigned and run from zero up to Count.
        /// </summary>
        IPrinterExtensionContext GetAt(uint position);
        IEnumerator GetEnumerator();
    }

    public interface IPrinterExtensionEventArgs : IPrinterExtensionContext
    {
        string BidiNotification { get; }
        Guid DetailedReason { get; }
        Guid ReasonId { get; }
        IPrinterExtensionRequest Request { get; }
        string SourceApplication { get; }
        bool WindowModal { get; }
        /// <summary>
        /// Native handle of the parent window; WindowModal says whether the UI should be modal.
        /// </summary>
        IntPtr WindowParent { get; }
    }

    public interface IPrinterExtensionRequest : IDisposable
    {
        /// <summary>
        /// A cancel carries a status code and a log message, while Complete carries nothing.
        /// </summary>
        void Cancel(int hrStatus, string logMessage);
        void Complete();
    }
}
