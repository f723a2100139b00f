// Stand-in for the Windows print system: opening a printer's printing preferences, which makes the
// print system start the printer extension with its event args. Not product code.
namespace Vallania.StandIn
{
    using System;
    using System.IO;

    /// <summary>
    /// Opens stand-in printers. A printer is a folder (its name is the printer's name) holding
    /// PrintCapabilities.xml, PrintTicket.xml, DriverProperties.xml, QueueProperties.xml,
    /// UserProperties.xml and Bidi.xml. Every write goes to the printer's state folder, never to
    /// the printer folder.
    /// </summary>
    public static class StandInPrintSystem
    {
        #region Constants

        /// <summary>
        /// The environment variable naming the folder that holds the printers' state folders.
        /// </summary>
        public const string StateVariable = "VALLANIA_STANDIN_STATE";

        #endregion

        #region Methods

        /// <summary>
        /// Returns the state folder of a printer: <c>$VALLANIA_STANDIN_STATE/&lt;printerName&gt;</c>,
        /// by default under the system temp folder. It holds the user and queue bags and the committed PrintTicket.xml.
        /// </summary>
        /// <param name="printerName">The printer's name.</param>
        /// <returns>The folder's path.</returns>
        public static string GetStateFolder(string printerName)
        {
            string root = Environment.GetEnvironmentVariable(StateVariable);
            if (string.IsNullOrEmpty(root))
            {
                root = Path.Combine(Path.GetTempPath(), "vallania-standin");
            }

            return Path.Combine(root, printerName);
        }

        /// <summary>
        /// Opens the printing preferences of the printer in <paramref name="printerFolder"/> and returns the
        /// event args that the print system raises then. The ticket is the last committed one, else the
        /// printer's default. It also sets, in this process, VALLANIA_STANDIN_STATE (when unset) and
        /// PSModulePath, so that the stand-in PrintManagement module (stubs/PowerShell, two folders up
        /// from the printer folder) works on the same queue properties.
        /// </summary>
        /// <param name="printerFolder">The printer folder, e.g. stubs/printers/ALTAVIA.</param>
        /// <returns>The event args, with a fresh request.</returns>
        public static StandInEventArgs Open(string printerFolder)
        {
            string folder = Path.GetFullPath(printerFolder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
            string name = Path.GetFileName(folder);

            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable(StateVariable)))
            {
                Environment.SetEnvironmentVariable(StateVariable, Path.Combine(Path.GetTempPath(), "vallania-standin"));
            }

            string state = GetStateFolder(name);
            Directory.CreateDirectory(state);

            // The PrintManagement module reads the queue bag from the state folder only.
            string queueProperties = Path.Combine(state, "QueueProperties.xml");
            if (!File.Exists(queueProperties) && File.Exists(Path.Combine(folder, "QueueProperties.xml")))
            {
                File.Copy(Path.Combine(folder, "QueueProperties.xml"), queueProperties);
            }

            string modules = Path.GetFullPath(Path.Combine(folder, "..", "..", "PowerShell"));
            string modulePath = Environment.GetEnvironmentVariable("PSModulePath");
            if (Directory.Exists(modules) && modulePath != modules && (modulePath == null || !modulePath.StartsWith(modules + Path.PathSeparator, StringComparison.Ordinal)))
            {
                Environment.SetEnvironmentVariable("PSModulePath", string.IsNullOrEmpty(modulePath) ? modules : modules + Path.PathSeparator + modulePath);
            }

            string ticket = Path.Combine(state, "PrintTicket.xml");
            StandInCapabilities capabilities = new StandInCapabilities(Path.Combine(folder, "PrintCapabilities.xml"));

            return new StandInEventArgs(
                new StandInQueue(name, Path.Combine(folder, "Bidi.xml"), new StandInPropertyBag(Path.Combine(folder, "QueueProperties.xml"), queueProperties)),
                new StandInTicket(File.Exists(ticket) ? ticket : Path.Combine(folder, "PrintTicket.xml"), capabilities, ticket),
                new StandInPropertyBag(Path.Combine(folder, "DriverProperties.xml"), Path.Combine(state, "DriverProperties.xml")),
                new StandInPropertyBag(Path.Combine(folder, "UserProperties.xml"), Path.Combine(state, "UserProperties.xml")),
                AppDomain.CurrentDomain.FriendlyName + ".exe");
        }

        #endregion
    }
}
