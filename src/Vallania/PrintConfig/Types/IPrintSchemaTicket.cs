/*
 * Wrappers for a print schema ticket and its capabilities, both read through streams. CommitAsync
 * and ValidateAsync return operation objects that expose Start and Cancel and report through a
 * Completed event.
 */
using System;
using System.IO;

namespace Vallania.PrintConfig.Types
{
    public interface IPrintSchemaAsyncOperation
    {
        event EventHandler<PrintSchemaAsyncOperationEventArgs> Completed;

        void Cancel();
        void Start();
    }

    public interface IPrintSchemaCapabilities
    {
        Stream GetReadStream();
    }

    public interface IPrintSchemaTicket : IComWrapper
    {
        IPrintSchemaAsyncOperation CommitAsync(IPrintSchemaTicket ticket);
        IPrintSchemaCapabilities GetCapabilities();
        Stream GetReadStream();
        Stream GetWriteStream();
        /// <summary>
        /// Has no parameters, so it only signals that the ticket XML changed.
        /// </summary>
        void NotifyXmlChanged();
        IPrintSchemaAsyncOperation ValidateAsync();
    }
}
