namespace Vallania.PrintConfig.Adapters
{
    using System;
    using Vallania.PrintConfig.Types;

    /// <summary>
    ///  The PrinterQueue wrapper
    /// </summary>
    public class PrinterQueue : BaseComWrapper, IPrinterQueue
    {
        #region Fields

        private readonly object m_sync = new object();
        private EventHandler<PrinterQueueEventArgs> m_bidiResponseReceived;
        private PrintConfigLib.IPrinterQueueEvent_OnBidiResponseReceivedEventHandler m_comBidiResponseReceived;

        #endregion

        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterQueue"/> class.
        /// </summary>
        /// <param name="comRef">The COM api reference to the print queue.</param>
        public PrinterQueue(PrintConfigLib.PrinterQueue comRef)
            : base(comRef)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cast reference to COM Interface
        /// </summary>
        protected PrintConfigLib.PrinterQueue CastRef
        {
            get
            {
                return this.GetRefAs<PrintConfigLib.PrinterQueue>();
            }
        }

        #endregion

        #region IPrinterQueue Events

        /// <summary>
        /// Raised when the response to a bidi query arrives. The COM event is subscribed to while this event has handlers.
        /// </summary>
        public event EventHandler<PrinterQueueEventArgs> OnBidiResponseReceived
        {
            add
            {
                lock (m_sync)
                {
                    if (m_comBidiResponseReceived == null)
                    {
                        var comHandler = new PrintConfigLib.IPrinterQueueEvent_OnBidiResponseReceivedEventHandler(this.OnComBidiResponseReceived);
                        this.CastRef.OnBidiResponseReceived += comHandler;
                        m_comBidiResponseReceived = comHandler;
                    }

                    m_bidiResponseReceived += value;
                }
            }
            remove
            {
                lock (m_sync)
                {
                    m_bidiResponseReceived -= value;

                    if (m_bidiResponseReceived == null)
                    {
                        this.Unsubscribe();
                    }
                }
            }
        }

        #endregion

        #region IPrinterQueue Properties

        /// <summary>
        /// Gets the handle of the print queue.
        /// </summary>
        public IntPtr Handle
        {
            get { return this.CastRef.Handle; }
        }

        /// <summary>
        /// Gets the name of the print queue.
        /// </summary>
        public string Name
        {
            get { return this.CastRef.Name; }
        }

        #endregion

        #region IPrinterQueue Methods

        /// <summary>
        /// Gets the queue property bag.
        /// </summary>
        /// <returns>The queue property bag.</returns>
        public IPrinterPropertyBag GetProperties()
        {
            return PrinterPropertyBag.Wrap(this.CastRef.GetProperties());
        }

        /// <summary>
        /// Sends a bidi query; the answer arrives through <see cref="OnBidiResponseReceived"/>.
        /// </summary>
        /// <param name="query">The bidi query.</param>
        public void SendBidiQuery(string query)
        {
            this.CastRef.SendBidiQuery(query);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Wraps a COM print queue; null stays null.
        /// </summary>
        /// <param name="comRef">The COM print queue.</param>
        /// <returns>The wrapper, or null.</returns>
        internal static PrinterQueue Wrap(PrintConfigLib.PrinterQueue comRef)
        {
            return (comRef == null) ? null : new PrinterQueue(comRef);
        }

        /// <summary>
        /// Bridges the COM bidi response event to <see cref="OnBidiResponseReceived"/>.
        /// </summary>
        /// <param name="bstrResponse">The bidi response.</param>
        /// <param name="hrStatus">The HRESULT of the query.</param>
        private void OnComBidiResponseReceived(string bstrResponse, int hrStatus)
        {
            EventHandler<PrinterQueueEventArgs> handler;

            lock (m_sync)
            {
                handler = m_bidiResponseReceived;
            }

            if (handler != null)
            {
                handler(this, new PrinterQueueEventArgs(bstrResponse, hrStatus));
            }
        }

        /// <summary>
        /// Removes the COM event handler, if one is subscribed.
        /// </summary>
        private void Unsubscribe()
        {
            if (m_comBidiResponseReceived != null && this.ComRef != null)
            {
                this.CastRef.OnBidiResponseReceived -= m_comBidiResponseReceived;
            }

            m_comBidiResponseReceived = null;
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
                    m_bidiResponseReceived = null;
                }
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
