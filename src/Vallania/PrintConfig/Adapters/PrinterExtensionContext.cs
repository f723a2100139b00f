namespace Vallania.PrintConfig.Adapters
{
    using Vallania.PrintConfig.Types;

    /// <summary>
    ///  The PrinterExtensionContext wrapper
    /// </summary>
    /// <remarks>
    /// <see cref="PrinterExtensionEventArgs"/> does not derive from this class: Context.Initialize
    /// as-casts to both, and builds the print queue data once for each cast that succeeds.
    /// </remarks>
    public class PrinterExtensionContext : BaseComWrapper, IPrinterExtensionContext
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterExtensionContext"/> class.
        /// </summary>
        /// <param name="comRef">The COM api reference to the printer extension context.</param>
        public PrinterExtensionContext(object comRef)
            : base(comRef)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cast reference to COM Interface
        /// </summary>
        protected PrintConfigLib.IPrinterExtensionContext CastRef
        {
            get
            {
                return this.GetRefAs<PrintConfigLib.IPrinterExtensionContext>();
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
    }
}
