// Stand-in for the Windows print system: the request that a printer extension completes or cancels
// (PrintConfigLib IPrinterExtensionRequest). Not product code.
namespace Vallania.StandIn
{
    using PrintConfigLib;

    /// <summary>
    /// The request of a printer extension event; records how the extension ended it.
    /// </summary>
    public class StandInRequest : IPrinterExtensionRequest
    {
        #region Properties

        /// <summary>
        /// Gets a value indicating whether the extension called <see cref="Complete"/>.
        /// </summary>
        public bool IsCompleted { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the extension called <see cref="Cancel"/>.
        /// </summary>
        public bool IsCancelled { get; private set; }

        /// <summary>
        /// Gets the HRESULT passed to <see cref="Cancel"/>.
        /// </summary>
        public int CancelStatus { get; private set; }

        /// <summary>
        /// Gets the log message passed to <see cref="Cancel"/>.
        /// </summary>
        public string CancelMessage { get; private set; }

        #endregion

        #region IPrinterExtensionRequest Methods

        /// <summary>
        /// Records that the extension cancelled the request.
        /// </summary>
        public void Cancel(int hrStatus, string bstrLogMessage)
        {
            this.IsCancelled = true;
            this.CancelStatus = hrStatus;
            this.CancelMessage = bstrLogMessage;
        }

        /// <summary>
        /// Records that the extension completed the request.
        /// </summary>
        public void Complete()
        {
            this.IsCompleted = true;
        }

        #endregion
    }
}
