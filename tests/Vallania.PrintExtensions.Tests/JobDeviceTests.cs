using System.IO;
using System.Linq;
using System.Xml.Linq;
using Vallania.ALTAVIA.PrintSchema.ViewModels;
using Vallania.Example;
using Vallania.PrintSchema;
using Vallania.PrintSchema.ViewModels;
using Xunit;

namespace Vallania.Tests
{
    /// <summary>
    /// J9, job and device features, on the stand-in ALTAVIA printer: passcode, destination PDF,
    /// account track, brightness and contrast, resolution, installable options, printer features, about box.
    /// </summary>
    public class JobDeviceTests
    {
        private static string Pin(XElement ticket)
        {
            XElement jobVars = ticket.GetProperty("lorriria:JobVars");
            XElement pin = jobVars == null ? null : jobVars.GetProperty("lorriria:PIN");
            return pin == null ? null : pin.Value;
        }

        [Fact]
        public void JobPasscodeOnCommitAddsThePinJobVariableAndRemoveJobVariableTakesItOut()
        {
            IPrintQueueData data = Printer.OpenGeneric().PrintQueueData;
            var passcode = (JobPasscodeViewModel)data.Features["vm:JobPasscode"];

            passcode.SelectedOption = passcode.Options["psk:On"];
            passcode.JobPasscodeString = "4321";

            Assert.Equal("psk:On", data.UserTicket.GetFeature("pskv11:JobPasscode").GetOption().GetQName());
            Assert.True(passcode.IsJobPasscodeEnabled);
            Assert.True(passcode.IsValidJobPasscode);
            Assert.True(data.Commit(true));
            Assert.Equal("4321", Pin(data.UserTicket));

            data.RemoveJobVariable("PIN");
            Assert.Null(Pin(data.UserTicket));
        }

        [Fact]
        public void APinTooShortOrNotDigitsIsRefused()
        {
            var passcode = (JobPasscodeViewModel)Printer.OpenGeneric().PrintQueueData.Features["vm:JobPasscode"];

            Assert.True(passcode.IsValidJobPasscode);
            passcode.JobPasscodeString = "12";
            Assert.False(passcode.IsValidJobPasscode);
            passcode.JobPasscodeString = "ab34";
            Assert.False(passcode.IsValidJobPasscode);
            passcode.JobPasscodeString = "5678";
            Assert.True(passcode.IsValidJobPasscode);
        }

        [Fact]
        public void JobPasscodeOffCommitsNoPinAndFollowsItsFeature()
        {
            IPrintQueueData data = Printer.OpenGeneric().PrintQueueData;
            var passcode = (JobPasscodeViewModel)data.Features["vm:JobPasscode"];
            IFeatureViewModel feature = data.Features["pskv11:JobPasscode"];

            feature.SelectedOption = feature.Options["psk:On"];
            Assert.Equal("psk:On", passcode.SelectedOption.Name);
            feature.SelectedOption = feature.Options["psk:Off"];

            Assert.Equal("psk:Off", passcode.SelectedOption.Name);
            Assert.False(passcode.IsJobPasscodeEnabled);
            Assert.True(data.Commit(true));
            Assert.Null(Pin(data.UserTicket));
        }

        [Fact]
        public void AltaviaJobPasscodeOffersPrintAndSecure()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            IFeatureViewModel outputMethod = data.Features["vm:JobPasscode"];

            Assert.IsType<JobPasscodeViewModelALTAVIA>(outputMethod);
            Assert.All(outputMethod.Options, o => Assert.IsType<JobPasscodeOptionViewModel>(o));
            Assert.Equal(new[] { "Print", "Secure Print" }, outputMethod.Options.Select(o => o.DisplayName));

            outputMethod.SelectedOption = outputMethod.Options["psk:On"];

            Assert.Equal("psk:On", data.UserTicket.GetFeature("lorriria:JobPasscode").GetOption().GetQName());
        }

        [Fact]
        public void ChoosingPdfAsksForAFileOnCommitAndPutsItIntoTheTicket()
        {
            Printer.NewState();
            var args = Printer.OpenArgs();
            ConsoleContext context = Program.Open(args);
            Assert.IsType<DestinationPDFViewModel>(context.PrintQueueData.Features["lorriria:JobDestination"].Options["lorriria:PDF"]);

            Assert.Null(Program.Apply(context.PrintQueueData, "lorriria:JobDestination=lorriria:PDF"));
            Assert.Equal(StandIn.StandInTicket.S_PT_NO_CONFLICT, Program.Commit(context, args));

            string file = context.PrintQueueData.UserTicket.GetParameterInit("lorriria:JobDestinationPath").GetValueString();
            Assert.StartsWith("ALTAVIA-", Path.GetFileName(file));
            Assert.EndsWith(".pdf", file);
            IPrintQueueData reopened = Printer.Open(keepState: true).PrintQueueData;
            Assert.Equal("lorriria:PDF", reopened.Features["lorriria:JobDestination"].SelectedOption.Name);
            Assert.Equal(file, reopened.Parameters["lorriria:JobDestinationPath"].Value);
        }

        [Fact]
        public void ACancelledPdfFileDialogRefusesTheCommitAndThePrinterAsksForNone()
        {
            // The generic platform answers the save dialog with no file.
            IPrintQueueData data = Printer.OpenGeneric().PrintQueueData;
            IFeatureViewModel destination = data.Features["lorriria:JobDestination"];

            destination.SelectedOption = destination.Options["lorriria:PDF"];
            Assert.False(data.Commit(true));
            Assert.Equal("", data.Parameters["lorriria:JobDestinationPath"].Value);

            destination.SelectedOption = destination.Options["lorriria:Device"];
            Assert.True(data.Commit(true));
        }

        [Fact]
        public void AccountTrackNeedsAThreeCharacterCodeAndUpdateWritesIt()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            var account = (AccountTrackViewModel)data.Features["lorriria:JobAccountTrack"];

            account.AccountTrackIsOn = true;
            account.AccountTrackDeptCode = "12";
            Assert.False(account.CanBeSavedNow);
            account.AccountTrackDeptCode = "123";
            Assert.True(account.CanBeSavedNow);
            account.Update();

            Assert.Equal("lorriria:On", data.UserTicket.GetFeature("lorriria:JobAccountTrack").GetOption().GetQName());
            Assert.Equal("123", data.UserTicket.GetParameterInit("lorriria:JobAccountingDeptCode").GetValueString());

            account.AccountTrackIsOn = false;
            account.Update();
            Assert.Equal("lorriria:Off", account.SelectedOption.Name);
            Assert.Equal("", data.Parameters["lorriria:JobAccountingDeptCode"].Value);
        }

        [Fact]
        public void BrightnessAndContrastStepWithinTheirRangeAndUpdateWritesThem()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            var brightness = (BrightnessFeatureViewModel)data.Features["lorriria:DocumentOCMBrightness"];
            var contrast = (ContrastFeatureViewModel)data.Features["lorriria:DocumentOCMContrast"];

            for (int i = 0; i < 12; i++)
            {
                brightness.IncrementValueCommand.Execute(null);
                contrast.DecrementValueCommand.Execute(null);
            }
            Assert.Equal(10, brightness.TempBrightnessVal);
            Assert.Equal(-10, contrast.TempContrastVal);
            Assert.Equal(0, brightness.BrightnessParam.Value);

            brightness.Update();
            contrast.Update();
            Assert.Equal("10", data.UserTicket.GetParameterInit("lorriria:DocumentBrightness").GetValueString());
            Assert.Equal("-10", data.UserTicket.GetParameterInit("lorriria:DocumentContrast").GetValueString());

            brightness.SelectedOption = brightness.Options["lorriria:BrightnessOff"];
            brightness.Update();
            Assert.Equal(0, brightness.BrightnessParam.Value);
        }

        [Fact]
        public void PrintQualityAndPageResolutionFollowEachOther()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            IFeatureViewModel quality = data.Features["lorriria:JobUserResolution"];
            IFeatureViewModel resolution = data.Features["psk:PageResolution"];
            Assert.IsType<ResolutionViewModel>(quality);

            quality.SelectedOption = quality.Options["lorriria:Fine"];
            Assert.Equal("lorriria:_1200dpi", data.UserTicket.GetFeature("psk:PageResolution").GetOption().GetQName());

            resolution.SelectedOption = resolution.Options["lorriria:_600dpi"];
            Assert.Equal("lorriria:Standard", quality.SelectedOption.Name);
        }

        [Fact]
        public void InstallableOptionsShowTheirQueueStateAndPrinterFeaturesAreFoundByName()
        {
            var data = (PrintQueueData)Printer.Open().PrintQueueData;

            Assert.Equal(new[] { "Tray 3 Installed", "Duplex Unit Available" },
                data.DeviceOptionStatus.Select(d => d.DisplayName + " " + d.StateValue));

            IPrinterFeaturesViewModel printerFeatures = data.PrinterFeaturesViewModel;
            Assert.True(printerFeatures.OCMDataAvailable);
            Assert.Equal(3, printerFeatures.Features.Count);
            Assert.Same(data.Features["lorriria:JobAccountTrack"], printerFeatures.Features["lorriria:JobAccountTrack"]);
            Assert.Same(data.Features["lorriria:DocumentOCMContrast"], printerFeatures.Features["lorriria:DocumentOCMContrast"]);
        }

        [Fact]
        public void TheAboutBoxShowsTheDriverStatementsWithTheirStringsAndImages()
        {
            // No factory builds the about box: the host's about page does, over the opened context.
            ConsoleContext context = Printer.Open();
            var about = new AboutViewModel();
            about.Initialize(null, null, "vm:About", null, context, null);

            Assert.Equal(new[] { "Vallania Print Extensions", "Vallania ALTAVIA stand-in printer" },
                about.AboutUIInfo.AboutInfos.Select(i => i.Default));
            Assert.Equal("IDS_IMAGE_RESOURCES_PRINTERVIEW_PRINTER", about.AboutUIInfo.AboutInfos[0].ImageResourceID);
            Assert.Equal("ALTAVIA", about.ModelName);
            Assert.Equal("1.0.0.0", about.Version);
        }
    }
}
