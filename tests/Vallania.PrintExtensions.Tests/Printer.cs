using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Vallania.DriverProperties;
using Vallania.Example;
using Vallania.Localization;
using Vallania.PrintConfig.Adapters;
using Vallania.StandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Vallania.Tests
{
    /// <summary>
    /// Opens the stand-in ALTAVIA printer as the example does, each test with a state of its own.
    /// </summary>
    internal static class Printer
    {
        public static readonly string Folder = FindFolder();

        /// <summary>
        /// Starts a new, empty state folder (committed ticket, user and queue bags), and forgets the
        /// driver config that the library keeps per process, as a new process would.
        /// </summary>
        public static void NewState()
        {
            foreach (FieldInfo cache in typeof(Context).Assembly.GetTypes()
                .SelectMany(t => t.GetFields(BindingFlags.NonPublic | BindingFlags.Static))
                .Where(f => f.Name == "DRIVERINSTANCE" || f.DeclaringType == typeof(DeviceInstallableOptions) && f.Name == "INSTANCE"))
            {
                cache.SetValue(null, null);
            }
            Environment.SetEnvironmentVariable(StandInPrintSystem.StateVariable,
                Path.Combine(Path.GetTempPath(), "vallania-tests", Guid.NewGuid().ToString("N")));
        }

        /// <summary>Opens the printing preferences on the current state.</summary>
        public static PrinterExtensionEventArgs OpenArgs()
        {
            return new PrinterExtensionEventArgs(StandInPrintSystem.Open(Folder));
        }

        /// <summary>Opens the printing preferences as the example does, on a new state unless asked to keep it.</summary>
        public static ConsoleContext Open(bool keepState = false)
        {
            if (!keepState)
            {
                NewState();
            }
            return Program.Open(OpenArgs());
        }

        /// <summary>
        /// Opens the printing preferences through the base classes: Context's own PrintQueueData
        /// and ModelViewModelFactory (the generic path).
        /// </summary>
        public static Context OpenGeneric()
        {
            NewState();
            var strings = new StringResourceLocalizer();
            var context = new PlainContext();
            context.Initialize(OpenArgs(), new ConsoleHelpProvider(strings), strings, null, null, new ImageResourceLocalizer());
            return context;
        }

        /// <summary>
        /// A platform that keeps Context's own queue data; given two XElements (caps and ticket)
        /// instead of printer-extension event args, it builds the queue data from them.
        /// </summary>
        public class PlainContext : Context
        {
            public override void DispatchUIAsync(Action a) { a(); }
            public override bool DoesFileExists(string filePath) { return File.Exists(filePath); }
            public override Task<bool> DoesFileExistsAsync(string filePath) { return Task.FromResult(File.Exists(filePath)); }
            public override IEnumerable<string> GetFontNames() { return new[] { "Arial" }; }
            public override Stream GetStream(string streamName) { return null; }
            public override Task<string> GetTargetFileNameAsync(string title, TargetFileType ft) { return Task.FromResult<string>(null); }

            protected override IPrintQueueData BuildPrintQueueDataObjectFromUnknown(object context)
            {
                var docs = (XElement[])context;
                return new PrintQueueData("Plain", docs[0], docs[1], null, null, null);
            }
        }

        private static string FindFolder()
        {
            string dir = AppContext.BaseDirectory;
            while (!Directory.Exists(Path.Combine(dir, "stubs", "printers", "ALTAVIA")))
            {
                dir = Path.GetDirectoryName(dir);
            }
            return Path.Combine(dir, "stubs", "printers", "ALTAVIA");
        }
    }
}
