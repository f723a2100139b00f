using System;

namespace Vallania.PrintConfig.Types
{
    /// <summary>
    ///  The data of the IPrintSchemaAsyncOperation.Completed event.
    /// </summary>
    public class PrintSchemaAsyncOperationEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrintSchemaAsyncOperationEventArgs"/> class.
        /// </summary>
        /// <param name="ticket">The ticket the operation produced, if any.</param>
        /// <param name="statusHResult">The HRESULT of the operation.</param>
        public PrintSchemaAsyncOperationEventArgs(IPrintSchemaTicket ticket, int statusHResult)
        {
            this.Ticket = ticket;
            this.StatusHResult = statusHResult;
        }

        /// <summary>
        /// Gets the ticket the operation produced, if any.
        /// </summary>
        public IPrintSchemaTicket Ticket { get; }

        /// <summary>
        /// Gets the HRESULT of the operation; 0 (S_OK) on success.
        /// </summary>
        public int StatusHResult { get; }
    }
}
