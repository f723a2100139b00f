using System.Linq;
using System.Xml.Linq;
using Vallania.Example;
using Vallania.PrintConfig;
using Vallania.PrintSchema;
using Vallania.PrintSchema.ViewModels;
using Vallania.StandIn;
using Xunit;

namespace Vallania.Tests
{
    /// <summary>
    /// J1-J4 through the start: the stand-in print system, Context.Initialize with the ALTAVIA
    /// queue data and factory, and the example's apply, print and commit.
    /// </summary>
    public class StartTests
    {
        [Fact]
        public void OpeningBuildsAViewModelForEveryFeatureOptionAndParameterOfTheCaps()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            XElement caps = XElement.Load(System.IO.Path.Combine(Printer.Folder, "PrintCapabilities.xml"));

            foreach (XElement capFeature in caps.GetFeatures().Where(f => !f.GetQName().Contains(".")))
            {
                IFeatureViewModel feature = data.Features.First(f => f.Name == capFeature.GetQName());
                Assert.Equal(capFeature.GetOptions().Count(), feature.Model.Options.Count);
                Assert.NotNull(feature.SelectedOption);
            }
            Assert.Equal(caps.GetParameterDefs().Count(), data.Parameters.Count);
            Assert.Equal("Copies", data.Parameters["psk:JobCopiesAllDocuments"].DisplayName);
        }

        [Fact]
        public void ChoosingAnOptionWritesTheUserTicket()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            IFeatureViewModel orientation = data.Features["psk:PageOrientation"];

            orientation.SelectedOption = orientation.Options["psk:Landscape"];

            Assert.Equal("psk:Landscape", data.UserTicket.GetFeature("psk:PageOrientation").GetOption().GetQName());
            Assert.True(orientation.IsModified);
            Assert.True(orientation.Options["psk:Landscape"].IsSelected);
            Assert.False(orientation.Options["psk:Portrait"].IsSelected);
        }

        [Fact]
        public void ParameterValuesAreClampedAndCut()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;

            Assert.Null(Program.Apply(data, "psk:JobCopiesAllDocuments=5000"));
            Assert.Null(Program.Apply(data, "pskv11:JobPasscodeString=123456789012"));

            Assert.Equal("999", data.UserTicket.GetParameterInit("psk:JobCopiesAllDocuments").GetValueString());
            Assert.Equal("12345678", data.Parameters["pskv11:JobPasscodeString"].Value);
        }

        [Fact]
        public void CommitWritesTheTicketBackAndTheNextOpeningStartsFromIt()
        {
            Printer.NewState();
            var args = Printer.OpenArgs();
            ConsoleContext context = Program.Open(args);
            Program.Apply(context.PrintQueueData, "psk:JobDuplexAllDocumentsContiguously=psk:TwoSidedLongEdge");
            Program.Apply(context.PrintQueueData, "psk:JobCopiesAllDocuments=3");

            int hr = Program.Commit(context, args);

            Assert.Equal(StandInTicket.S_PT_NO_CONFLICT, hr);
            Assert.True(((StandInEventArgs)args.ComRef).Request.IsCompleted);
            IPrintQueueData reopened = Printer.Open(keepState: true).PrintQueueData;
            Assert.Equal("psk:TwoSidedLongEdge", reopened.Features["psk:JobDuplexAllDocumentsContiguously"].SelectedOption.Name);
            Assert.Equal("3", reopened.Parameters["psk:JobCopiesAllDocuments"].Value);
        }

        [Fact]
        public void CommitOfATicketTheCapsDoNotHoldIsRefused()
        {
            Printer.NewState();
            var args = Printer.OpenArgs();
            ConsoleContext context = Program.Open(args);
            context.PrintQueueData.UserTicket.GetFeature("psk:PageOrientation").GetOption().SetAttributeValue("name", "psk:Sideways");

            int hr = Program.Commit(context, args);

            Assert.Equal((int)HRESULT.E_INVALIDARG, hr);
            var ticket = (StandInTicket)((StandInEventArgs)args.ComRef).PrintSchemaTicket;
            Assert.Contains(ticket.LastValidationErrors, e => e.Contains("psk:Sideways"));
        }

        [Fact]
        public void AnUnknownOptionOrNameIsReportedAndChangesNothing()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            string before = data.UserTicket.ToString();

            Assert.Equal("psk:JobDuplexAllDocumentsContiguously has no option psk:Sideways",
                Program.Apply(data, "psk:JobDuplexAllDocumentsContiguously=psk:Sideways"));
            Assert.Equal("no feature or parameter psk:Nothing", Program.Apply(data, "psk:Nothing=1"));
            Assert.Equal(before, data.UserTicket.ToString());
        }
    }
}
