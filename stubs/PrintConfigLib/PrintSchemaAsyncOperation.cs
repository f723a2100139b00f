// Stand-in declaration of the Windows PrintConfigLib (printerextension.h) COM coclass interface
// PrintSchemaAsyncOperation (IPrintSchemaAsyncOperation plus its IPrintSchemaAsyncOperationEvent
// source), holding only the members the adapters call.
namespace PrintConfigLib
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The asynchronous validate or commit operation of a print ticket, with its completion event.
    /// </summary>
    [ComImport, Guid("143C8DCB-D37F-47F7-88E8-6B1D21F2C5F7")]
    public interface PrintSchemaAsyncOperation : IPrintSchemaAsyncOperation
    {
        /// <summary>
        /// Raised when the operation completes, with the resulting ticket and the operation's HRESULT.
        /// </summary>
        event IPrintSchemaAsyncOperationEvent_CompletedEventHandler Completed;
    }
}
