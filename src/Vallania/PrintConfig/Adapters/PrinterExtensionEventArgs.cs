namespace Vallania.PrintConfig.Adapters
{
    using System;
    using Vallania.PrintConfig.Types;

    /// <summary>
    ///  The PrinterExtensionEventArgs wrapper
    /// </summary>
    /// <remarks>
    /// This class does not derive from <see cref="PrinterExtensionContext"/>: Context.Initialize
    /// as-casts to both, and builds the print queue data once for each cast that succeeds.
    /// </remarks>
    public class PrinterExtensionEventArgs : BaseComWrapper, IPrinterExtensionEventArgs
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterExtensionEventArgs"/> class.
        /// </summary>
        /// <param name="comRef">The COM api reference to the printer extension event args.</param>
        public PrinterExtensionEventArgs(object comRef)
            : base(comRef)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cast reference to COM Interface
        /// </summary>
        protected PrintConfigLib.IPrinterExtensionEventArgs CastRef
        {
            get
            {
                return this.GetRefAs<PrintConfigLib.IPrinterExtensionEventArgs>();
            }
        }

        #endregion

        #region IPrinterExtensionContext Properties

        /// <summary>
        /// Gets the driver property bag (COM DriverProperties).
        /// </summary>
        public IPrinterPropertyBag DriverPropertyBag
        {
            get { return PrinterPropertyBag.Wrap(this.CastRef.DriverProperties); }
        }

        /// <summary>
        /// Gets the user property bag (COM UserProperties).
        /// </summary>
        public IPrinterPropertyBag UserPropertyBag
        {
            get { return PrinterPropertyBag.Wrap(this.CastRef.UserProperties); }
        }

        /// <summary>
        /// Gets the print queue.
        /// </summary>
        public IPrinterQueue PrinterQueue
        {
            get { return Adapters.PrinterQueue.Wrap(this.CastRef.PrinterQueue); }
        }

        /// <summary>
        /// Gets the print ticket.
        /// </summary>
        public IPrintSchemaTicket PrintSchemaTicket
        {
            get
            {
                PrintConfigLib.IPrintSchemaTicket ticket = this.CastRef.PrintSchemaTicket;
                return (ticket == null) ? null : new Adapters.PrintSchemaTicket(ticket);
            }
        }

        #endregion

        #region IPrinterExtensionEventArgs Properties

        /// <summary>
        /// Gets the bidi notification that raised the event, if any.
        /// </summary>
        public string BidiNotification
        {
            get { return this.CastRef.BidiNotification; }
        }

        /// <summary>
        /// Gets the detailed reason of the event (COM DetailedReasonId).
        /// </summary>
        public Guid DetailedReason
        {
            get { return this.CastRef.DetailedReasonId; }
        }

        /// <summary>
        /// Gets the reason of the event (e.g. printing preferences).
        /// </summary>
        public Guid ReasonId
        {
            get { return this.CastRef.ReasonId; }
        }

        /// <summary>
        /// Gets the request to complete or cancel when the extension is done.
        /// </summary>
        public IPrinterExtensionRequest Request
        {
            get
            {
                PrintConfigLib.IPrinterExtensionRequest request = this.CastRef.Request;
                return (request == null) ? null : new PrinterExtensionRequest(request);
            }
        }

        /// <summary>
        /// Gets the application that raised the event.
        /// </summary>
        public string SourceApplication
        {
            get { return this.CastRef.SourceApplication; }
        }

        /// <summary>
        /// Gets a value indicating whether the UI must be modal (COM int WindowModal).
        /// </summary>
        public bool WindowModal
        {
            get { return this.CastRef.WindowModal != 0; }
        }

        /// <summary>
        /// Gets the handle of the parent window.
        /// </summary>
        public IntPtr WindowParent
        {
            get { return this.CastRef.WindowParent; }
        }

        #endregion
    }
}
