using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Vallania.PrintConfig.Adapters;
using Vallania.PrintConfig.Types;

namespace Vallania.Bidi
{
    /// <summary>
    /// Provides some helper methods for dealing with BiDi ("bi-"directional) queries.
    /// </summary>
    public static class BidiHelper
    {
        /// <summary>
        /// Gets the printer information async.
        /// </summary>
        /// <param name="queue">The queue.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">Invalid IPrinterQueue object</exception>
        public static Task<string> GetPrinterInfoAsync(IPrinterQueue queue)
        {
            if (queue == null)
            {
                throw new ArgumentNullException("Invalid IPrinterQueue object");
            }

            return QueryPrinterAsync(queue, "\\Printer.DeviceInfo");
        }

        /// <summary>
        /// Queries the printer returning the results as a MemoryStream.  The caller is responsible
        /// for disposing of this object.
        /// </summary>
        /// <param name="queue">The queue.</param>
        /// <param name="queryString">The query string.</param>
        /// <returns></returns>
        public static async Task<Stream> QueryPrinterAsStreamAsync(IPrinterQueue queue, string queryString)
        {
            MemoryStream stream = null;
            try
            {
                stream = new MemoryStream();
                var writer = new StreamWriter(stream);
                var response = await QueryPrinterAsync(queue, queryString);
                writer.Write(response);
                writer.Flush();
                stream.Position = 0;
            }
            catch (Exception)
            {
                if (stream != null)
                    stream.Dispose();
                throw;
            }

            return stream;
        }

        /// <summary>
        /// Queries the printer.
        /// </summary>
        /// <param name="queue">The queue.</param>
        /// <param name="queryString">The query string.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">The specified queue must be a valid queue</exception>
        public static Task<string> QueryPrinterAsync(IPrinterQueue queue, string queryString)
        {
            if (queue == null)
            {
                throw new ArgumentNullException("The specified queue must be a valid queue");
            }

            return Task.Factory.StartNew<string>(delegate
            {
                string bidiResponse = "Not implemented!";
                using AutoResetEvent waitHandler = new AutoResetEvent(false);
                EventHandler<PrinterQueueEventArgs> responseHandler = delegate(object sender, PrinterQueueEventArgs args)
                {
                    if (args.StatusHResult != 0)
                    {
                        bidiResponse = string.Format("<Error>Invalid HResult, {0}, from Bidi</Error>", args.StatusHResult);
                    }
                    else
                    {
                        bidiResponse = args.Response;
                    }
                    waitHandler.Set();
                };
                queue.OnBidiResponseReceived += responseHandler;
                try
                {
                    queue.SendBidiQuery(queryString);
                }
                catch (Exception ex)
                {
                    queue.OnBidiResponseReceived -= responseHandler;
                    return bidiResponse = "<Error>Error sending Bidi Query; " + ex.ToString() + "</Error>";
                }
                Task.Run<bool>(() => waitHandler.WaitOne()).Wait();
                queue.OnBidiResponseReceived -= responseHandler;
                return bidiResponse;
            });
        }
    }
}
