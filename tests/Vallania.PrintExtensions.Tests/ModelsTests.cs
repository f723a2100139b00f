using System.Linq;
using System.Xml.Linq;
using Vallania.Localization;
using Vallania.PrintSchema;
using Vallania.PrintSchema.Models;
using Xunit;

namespace Vallania.Tests
{
    /// <summary>
    /// J1/J2 on the plainest caps and ticket, through Context.Initialize with a platform
    /// object that is neither of the printer-extension adapters.
    /// </summary>
    public class ModelsTests
    {
        [Fact]
        public void CapsAndTicketBecomeModelsAndSelectingWritesTheTicket()
        {
            Printer.NewState();
            var ctx = new Printer.PlainContext();
            ctx.Initialize(new[] { XElement.Load("Data/Caps.xml"), XElement.Load("Data/Ticket.xml") },
                null, new StringResourceLocalizer(), null, null, new ImageResourceLocalizer());

            IFeatureModel orientation = ctx.PrintQueueData.Features["psk:PageOrientation"].Model;
            Assert.IsType<FeatureModel>(orientation);
            Assert.Equal(new[] { "psk:Portrait", "psk:Landscape" }, orientation.Options.Select(o => o.Name));
            Assert.IsType<OptionModel>(orientation.SelectedOption);
            Assert.Equal("psk:Portrait", orientation.SelectedOption.Name);

            IParameterModel copies = ctx.PrintQueueData.Parameters["psk:JobCopiesAllDocuments"].Model;
            Assert.IsType<ParameterModel.IntegerModel>(copies);
            Assert.Equal("1", copies.Value);

            orientation.SelectedOption = orientation.Options["psk:Landscape"];

            XElement ticketFeature = ctx.PrintQueueData.UserTicket.GetFeature("psk:PageOrientation");
            Assert.Equal("psk:Landscape", ticketFeature.GetOption().GetQName());
        }

        [Fact]
        public void ANameWithoutPrefixFindsTheFirstOfTwoFeaturesThatShareIt()
        {
            var features = Printer.Open().PrintQueueData.Features;

            Assert.Same(features["pskv11:JobPasscode"], features["JobPasscode"]);
        }
    }
}
