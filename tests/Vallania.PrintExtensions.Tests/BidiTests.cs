using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Xml.Linq;
using Vallania.Bidi;
using Vallania.Example;
using Vallania.PrintConfig.Adapters;
using Vallania.StandIn;
using Xunit;

namespace Vallania.Tests
{
    /// <summary>
    /// J11 through BidiViewModel: its query command goes through BidiHelper and the PrinterQueue
    /// adapter of the event args the program opened with, to the stand-in ALTAVIA queue.
    /// </summary>
    public class BidiTests
    {
        private static readonly XNamespace Bidi = "http://schemas.microsoft.com/windows/2005/03/printing/bidi";

        /// <summary>Opens the printer as the program does; the view model's callback hands on its event args.</summary>
        private static BidiViewModel Open()
        {
            Printer.NewState();
            PrinterExtensionEventArgs args = Printer.OpenArgs();
            Program.Open(args);
            var bidi = new BidiViewModel();
            bidi.Initialize(id => id == "ALTAVIA" ? args : null);
            bidi.PrinterDevices.Add(new BidiViewModel.PrinterDeviceInfo { DisplayName = "ALTAVIA", Id = "ALTAVIA" });
            return bidi;
        }

        /// <summary>Runs the query command and returns the response it shows.</summary>
        private static string Query(BidiViewModel bidi, string query)
        {
            var shown = new TaskCompletionSource<string>();
            bidi.PropertyChanged += (s, e) => { if (e.PropertyName == "BidiResponse" && !string.IsNullOrEmpty(bidi.BidiResponse)) shown.TrySetResult(bidi.BidiResponse); };
            bidi.BidiQuery = query;
            bidi.QueryPrinterDeviceCommand.Execute(null);
            Assert.True(shown.Task.Wait(5000), "no bidi response shown");
            return shown.Task.Result;
        }

        [Fact]
        public void AQueryShowsThePrintersAnswerForThatSchemaPath()
        {
            XElement query = XElement.Parse(Query(Open(), "\\Printer.DeviceInfo")).Element("Query");

            Assert.Equal("\\Printer.DeviceInfo", (string)query.Attribute("schema"));
            Assert.Equal(4, query.Elements("Schema").Count());
            Assert.Equal("ALTAVIA", query.Elements("Schema").Single(s => (string)s.Attribute("name") == "\\Printer.DeviceInfo:ModelName").Element("BIDI_STRING").Value);
        }

        [Fact]
        public void AnUnknownSchemaPathShowsThePrintersErrorHResult()
        {
            Assert.Equal("<Error>Invalid HResult, -2147023728, from Bidi</Error>", Query(Open(), "\\Printer.NoSuchThing"));
            Assert.Equal("<Error>Invalid HResult, -2147023728, from Bidi</Error>", Query(Open(), "\\Printer.Device"));
        }

        [Fact]
        public void ASecondQueryOnTheSameViewModelShowsItsOwnAnswer()
        {
            BidiViewModel bidi = Open();
            Query(bidi, "\\Printer.DeviceInfo");

            XElement reply = XElement.Parse(Query(bidi, "\\Printer.Configuration.Memory:Size"));

            Assert.Equal(Bidi + "Get", reply.Name);
            Assert.Equal("256", reply.Element("Query").Elements("Schema").Single().Element("BIDI_INT").Value);
        }

        [Fact]
        public void AnsweredQueriesLeaveNoHandlerOnTheQueue()
        {
            Printer.NewState();
            StandInEventArgs standIn = StandInPrintSystem.Open(Printer.Folder);
            var args = new PrinterExtensionEventArgs(standIn);

            Assert.Contains("ALTAVIA", BidiHelper.QueryPrinterAsync(args.PrinterQueue, "\\Printer.DeviceInfo").Result);
            Assert.Contains("256", BidiHelper.QueryPrinterAsync(args.PrinterQueue, "\\Printer.Configuration.Memory:Size").Result);

            Assert.Null(typeof(StandInQueue).GetField("OnBidiResponseReceived", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(standIn.PrinterQueue));
        }

        [Fact]
        public void WithoutADeviceNothingIsQueriedAndWithoutItsContextTheFailureIsShown()
        {
            var none = new BidiViewModel();
            none.Initialize(id => { throw new System.InvalidOperationException("fetched"); });
            none.QueryPrinterDeviceCommand.Execute(null);
            Assert.Equal("", none.BidiResponse);

            BidiViewModel bidi = Open();
            bidi.PrinterDevices[0].Id = "GONE";
            Assert.StartsWith("There was an exception while attempting to query the device with the following query string: \\Printer.DeviceInfo; System.NullReferenceException",
                Query(bidi, "\\Printer.DeviceInfo"));
        }
    }
}
