using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Vallania.ALTAVIA;
using Vallania.PrintConfig.Adapters;

namespace Vallania.Example
{
    /// <summary>
    /// The console platform: it builds the ALTAVIA queue data and does the console's plain
    /// equivalent of each platform service.
    /// </summary>
    public class ConsoleContext : Context
    {
        public override void DispatchUIAsync(Action a)
        {
            a();
        }

        public override bool DoesFileExists(string filePath)
        {
            return File.Exists(filePath);
        }

        public override Task<bool> DoesFileExistsAsync(string filePath)
        {
            return Task.FromResult(File.Exists(filePath));
        }

        /// <summary>
        /// Gets the names of the font files in the system's font folders.
        /// </summary>
        public override IEnumerable<string> GetFontNames()
        {
            return new[] { Environment.GetFolderPath(Environment.SpecialFolder.Fonts), "/usr/share/fonts" }
                .Where(d => !string.IsNullOrEmpty(d) && Directory.Exists(d))
                .SelectMany(d => Directory.EnumerateFiles(d, "*.*", SearchOption.AllDirectories))
                .Where(f => f.EndsWith(".ttf", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".otf", StringComparison.OrdinalIgnoreCase))
                .Select(Path.GetFileNameWithoutExtension)
                .Distinct()
                .OrderBy(n => n);
        }

        public override Stream GetStream(string streamName)
        {
            return File.Exists(streamName) ? File.Open(streamName, FileMode.Open, FileAccess.ReadWrite) : null;
        }

        /// <summary>
        /// Answers a save dialog with a file of the printer's name and the time in the current folder.
        /// </summary>
        public override Task<string> GetTargetFileNameAsync(string title, TargetFileType ft)
        {
            string file = Path.Combine(Environment.CurrentDirectory,
                PrintQueueData.PrinterName + "-" + DateTime.Now.ToString("yyyyMMdd-HHmmss") + "." + ft.ToString().Replace("FileType", "").ToLowerInvariant());
            Console.WriteLine("{0}: {1}", title, file);
            return Task.FromResult(file);
        }

        protected override IPrintQueueData BuildPrintQueueDataObject(PrinterExtensionEventArgs peEventArgs)
        {
            using Stream capabilities = peEventArgs.PrintSchemaTicket.GetCapabilities().GetReadStream();
            using Stream ticket = peEventArgs.PrintSchemaTicket.GetReadStream();
            return new PrintQueueDataALTAVIA(
                peEventArgs.PrinterQueue.Name,
                XElement.Load(capabilities),
                XElement.Load(ticket),
                peEventArgs.DriverPropertyBag,
                peEventArgs.UserPropertyBag,
                peEventArgs.PrinterQueue.GetProperties());
        }

        protected override IPrintQueueData BuildPrintQueueDataObjectFromUnknown(object context)
        {
            return null;
        }
    }
}
