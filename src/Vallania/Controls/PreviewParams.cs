/*
 * Holds preview settings as plain auto-properties with no logic: the job options are all strings,
 * while the tray and installed-feature values are typed as int and bool.
 */
namespace Vallania.Controls
{
    public class PreviewParams
    {
        // Tof preview parameters
        public string Orientation { get; set; }
        public string Zoom { get; set; }
        public string Nup { get; set; }
        public string NupDirection { get; set; }
        public string NupBorder { get; set; }
        public string Duplex { get; set; }
        public string Booklet { get; set; }
        public string Binding { get; set; }
        public string PrinterView { get; set; }
        public string JobPasscode { get; set; }
        //USB parameters
        public int NumInstalledTray { get; set; }
        public bool IsBypassInstalled { get; set; }
        public bool IsDuplexInstalled { get; set; }
        public string SelectedBin { get; set; }
    }
}
