using System;
using System.IO;
using Vallania.Example;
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

        /// <summary>Starts a new, empty state folder (committed ticket, user and queue bags).</summary>
        public static void NewState()
        {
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
