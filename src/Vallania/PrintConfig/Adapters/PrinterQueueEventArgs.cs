namespace Vallania.PrintConfig.Adapters
{
    using System;

    /// <summary>
    ///  The data of the IPrinterQueue.OnBidiResponseReceived event.
    /// </summary>
    public class PrinterQueueEventArgs : EventArgs
    {
        #region Ctor

        /// <summary>
        /// Initializes a new instance of the <see cref="PrinterQueueEventArgs"/> class.
        /// </summary>
        /// <param name="response">The bidi response.</param>
        /// <param name="statusHResult">The HRESULT of the bidi query.</param>
        public PrinterQueueEventArgs(string response, int statusHResult)
        {
            this.Response = response;
            this.StatusHResult = statusHResult;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the bidi response.
        /// </summary>
        public string Response { get; }

        /// <summary>
        /// Gets the HRESULT of the bidi query; 0 (S_OK) on success.
        /// </summary>
        public int StatusHResult { get; }

        #endregion
    }
}
