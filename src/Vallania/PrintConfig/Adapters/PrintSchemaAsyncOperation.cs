namespace Vallania.PrintConfig.Adapters
{
    using System;
    using Vallania.PrintConfig.Types;

    /// <summary>
    ///  The PrintSchemaAsyncOperation wrapper
    /// </summary>
    public class PrintSchemaAsyncOperation : BaseComWrapper, IPrintSchemaAsyncOperation
    {
        #region Fields

        private readonly object m_sync = new object();
        private EventHandler<PrintSchemaAsyncOperationEventArgs> m_completed;
        private PrintConfigLib.IPrintSchemaAsyncOperationEvent_CompletedEventHandler m_comCompleted;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="PrintSchemaAsyncOperation"/> class.
        /// </summary>
        /// <param name="comRef">The COM api reference to the asynchronous operation.</param>
        public PrintSchemaAsyncOperation(PrintConfigLib.PrintSchemaAsyncOperation comRef)
            : base(comRef)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cast reference to COM Interface
        /// </summary>
        protected PrintConfigLib.PrintSchemaAsyncOperation CastRef
        {
            get
            {
                return this.GetRefAs<PrintConfigLib.PrintSchemaAsyncOperation>();
            }
        }

        #endregion

        #region IPrintSchemaAsyncOperation Events

        /// <summary>
        /// Raised when the operation completes. The COM event is subscribed to while this event has handlers.
        /// </summary>
        public event EventHandler<PrintSchemaAsyncOperationEventArgs> Completed
        {
            add
            {
                lock (m_sync)
                {
                    if (m_comCompleted == null)
                    {
                        var comHandler = new PrintConfigLib.IPrintSchemaAsyncOperationEvent_CompletedEventHandler(this.OnComCompleted);
                        this.CastRef.Completed += comHandler;
                        m_comCompleted = comHandler;
                    }

                    m_completed += value;
                }
            }
            remove
            {
                lock (m_sync)
                {
                    m_completed -= value;

                    if (m_completed == null)
                    {
                        this.Unsubscribe();
                    }
                }
            }
        }

        #endregion

        #region IPrintSchemaAsyncOperation Methods

        /// <summary>
        /// Starts the operation.
        /// </summary>
        public void Start()
        {
            this.CastRef.Start();
        }

        /// <summary>
        /// Cancels the operation.
        /// </summary>
        public void Cancel()
        {
            this.CastRef.Cancel();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Bridges the COM completion event to <see cref="Completed"/>.
        /// </summary>
        /// <param name="pTicket">The ticket the operation produced, if any.</param>
        /// <param name="hrOperation">The HRESULT of the operation.</param>
        private void OnComCompleted(PrintConfigLib.IPrintSchemaTicket pTicket, int hrOperation)
        {
            EventHandler<PrintSchemaAsyncOperationEventArgs> handler;

            lock (m_sync)
            {
                handler = m_completed;
            }

            if (handler != null)
            {
                IPrintSchemaTicket ticket = (pTicket == null) ? null : new PrintSchemaTicket(pTicket);
                handler(this, new PrintSchemaAsyncOperationEventArgs(ticket, hrOperation));
            }
        }

        /// <summary>
        /// Removes the COM event handler, if one is subscribed.
        /// </summary>
        private void Unsubscribe()
        {
            if (m_comCompleted != null && this.ComRef != null)
            {
                this.CastRef.Completed -= m_comCompleted;
            }

            m_comCompleted = null;
        }

        /// <summary>
        /// Unsubscribes from the COM event and releases the COM reference.
        /// </summary>
        /// <param name="disposing">true when called from Dispose().</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                lock (m_sync)
                {
                    this.Unsubscribe();
                    m_completed = null;
                }
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
