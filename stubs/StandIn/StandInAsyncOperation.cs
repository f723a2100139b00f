// Stand-in for the Windows print system: the asynchronous validate and commit operations of a
// print ticket (PrintConfigLib PrintSchemaAsyncOperation). Not product code.
namespace Vallania.StandIn
{
    using System;
    using PrintConfigLib;

    /// <summary>
    /// An operation that runs synchronously in <see cref="Start"/> and then raises <see cref="Completed"/>.
    /// </summary>
    public class StandInAsyncOperation : PrintSchemaAsyncOperation
    {
        #region Constants

        private const int E_ABORT = unchecked((int)0x80004004);

        #endregion

        #region Fields

        private readonly IPrintSchemaTicket m_ticket;
        private readonly Func<int> m_work;
        private bool m_cancelled;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="StandInAsyncOperation"/> class.
        /// </summary>
        /// <param name="ticket">The ticket that <see cref="Completed"/> carries.</param>
        /// <param name="work">The operation; returns its HRESULT.</param>
        public StandInAsyncOperation(IPrintSchemaTicket ticket, Func<int> work)
        {
            m_ticket = ticket;
            m_work = work;
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised by <see cref="Start"/> with the ticket and the operation's HRESULT.
        /// </summary>
        public event IPrintSchemaAsyncOperationEvent_CompletedEventHandler Completed;

        #endregion

        #region IPrintSchemaAsyncOperation Methods

        /// <summary>
        /// Runs the operation and raises <see cref="Completed"/>; a cancelled operation completes with E_ABORT.
        /// </summary>
        public void Start()
        {
            int hr = m_cancelled ? E_ABORT : m_work();
            IPrintSchemaAsyncOperationEvent_CompletedEventHandler handler = this.Completed;
            if (handler != null)
            {
                handler(m_ticket, hr);
            }
        }

        /// <summary>
        /// Cancels the operation if it has not started.
        /// </summary>
        public void Cancel()
        {
            m_cancelled = true;
        }

        #endregion
    }
}
