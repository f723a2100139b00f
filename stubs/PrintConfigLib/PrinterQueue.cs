// Stand-in declaration of the Windows PrintConfigLib (printerextension.h) COM coclass interface
// PrinterQueue (IPrinterQueue plus its IPrinterQueueEvent source), holding only the members the
// adapters call.
namespace PrintConfigLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// A print queue, with the event that carries the answers to bidi queries.
    /// </summary>
    [ComImport, Guid("3580A828-07FE-4B94-AC1A-757D9D2D3056")]
    public interface PrinterQueue : IPrinterQueue
    {
        /// <summary>
        /// Raised when the response to a query sent with SendBidiQuery arrives.
        /// </summary>
        event IPrinterQueueEvent_OnBidiResponseReceivedEventHandler OnBidiResponseReceived;
    }
}
