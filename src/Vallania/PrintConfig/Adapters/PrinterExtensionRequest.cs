namespace Vallania.PrintConfig.Adapters
{
    using Vallania.PrintConfig.Types;

    /// <summary>
    ///  The PrinterExtensionRequest wrapper
    /// </summary>
    public class PrinterExtensionRequest : BaseComWrapper, IPrinterExtensionRequest
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterExtensionRequest"/> class.
        /// </summary>
        /// <param name="comRef">The COM api reference to the printer extension request.</param>
        public PrinterExtensionRequest(PrintConfigLib.IPrinterExtensionRequest comRef)
            : base(comRef)
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Cast reference to COM Interface
        /// </summary>
        protected PrintConfigLib.IPrinterExtensionRequest CastRef
        {
            get
            {
                return this.GetRefAs<PrintConfigLib.IPrinterExtensionRequest>();
            }
        }

        #endregion

        #region IPrinterExtensionRequest Methods

        /// <summary>
        /// Tells the print system that the extension was cancelled.
        /// </summary>
        /// <param name="hrStatus">The HRESULT of the cancellation.</param>
        /// <param name="logMessage">The message to log.</param>
        public void Cancel(int hrStatus, string logMessage)
        {
            this.CastRef.Cancel(hrStatus, logMessage);
        }

        /// <summary>
        /// Tells the print system that the extension is done.
        /// </summary>
        public void Complete()
        {
            this.CastRef.Complete();
        }

        #endregion
    }
}
