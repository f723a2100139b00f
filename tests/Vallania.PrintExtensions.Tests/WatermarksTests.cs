using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using Vallania.ALTAVIA.PrintSchema.ViewModels;
using Vallania.Example;
using Vallania.PrintSchema;
using Vallania.PrintSchema.ViewModels;
using Vallania.PrinterExtension.Serialization;
using Vallania.StandIn;
using Vallania.Watermarks;
using Xunit;

namespace Vallania.Tests
{
    /// <summary>
    /// J7 and J12 on the stand-in ALTAVIA printer: the watermark feature view model that
    /// Context.Initialize builds ("vm:Watermark"), given its storage and wranglers as the page
    /// that shows it would, and PowerShellAPIs over the stand-in PrintManagement module.
    /// </summary>
    public class WatermarksTests
    {
        private const string Confidential = "2311bee9-60a1-4a13-9083-9381d5deadd9";
        private const string Draft = "41882cd2-50bc-4f4e-9bd1-a6f1a25b8fab";

        /// <summary>The page's stream manager: the "Watermarks" stream of each bag of the queue data.</summary>
        private class BagStreams : IWatermarkStreamManager
        {
            private readonly IPrintQueueData m_data;
            public BagStreams(IPrintQueueData data) { m_data = data; }
            public Stream FetchStream(StorageOperation op, PropertyBagType type)
            {
                var bag = m_data.GetPropertyBag(type);
                return op == StorageOperation.Load ? bag.GetReadStream("Watermarks") : bag.GetWriteStream("Watermarks");
            }
            public void Initialize() { }
        }

        private class Fonts : IFontWrangler
        {
            private readonly IContext m_context;
            public Fonts(IContext context) { m_context = context; }
            public IEnumerable<string> GetSystemFontFamilyNames() { return m_context.GetFontNames(); }
            public string GetSubsettedBase64FontData(string name, bool bold, bool italic, string codes) { return null; }
            public Task<string> GetSubsettedBase64FontDataAsync(string name, bool bold, bool italic, string codes) { return Task.FromResult<string>(null); }
        }

        /// <summary>The file-open dialog, answered with the file the test made.</summary>
        private class Images : IImageWrangler
        {
            private readonly string m_file;
            public Images(string file) { m_file = file; }
            public bool GetImageFileName(out string fileName) { fileName = m_file; return m_file != null; }
            public string GetBase64ImageData(string imageFileName) { return null; }
            public Task<string> GetBase64ImageDataAsync(string imageFileName) { return Task.FromResult<string>(null); }
        }

        private static WatermarkStore Store(IContext context)
        {
            var store = new WatermarkStore();
            store.Initialize(new BagStreams(context.PrintQueueData));
            return store;
        }

        private static T Watermarks<T>(IContext context, string imageFile = null) where T : WatermarkFeatureViewModel
        {
            var wm = (T)context.PrintQueueData.Features["vm:Watermark"];
            wm.FontWrangler = new Fonts(context);
            wm.ImageWrangler = new Images(imageFile);
            wm.Storage = Store(context);
            return wm;
        }

        private static WatermarkFeatureViewModelALTAVIA Watermarks(IContext context, string imageFile = null)
        {
            return Watermarks<WatermarkFeatureViewModelALTAVIA>(context, imageFile);
        }

        private static IWatermarkOptionViewModel Mark(WatermarkFeatureViewModel wm, string id)
        {
            return (IWatermarkOptionViewModel)wm.Options[id];
        }

        [Fact]
        public void LoadShowsTheDriverQueueAndUserWatermarksInThatOrder()
        {
            IContext context = Printer.Open();
            WatermarkStore store = Store(context);
            store.Store(new[] { store.CreateText("Mine", "MINE") });

            var wm = Watermarks(Printer.Open(keepState: true));

            var marks = wm.Options.Cast<IWatermarkOptionViewModel>().ToList();
            Assert.Equal(new[] { "None", "Confidential", "Draft", "Mine" }, marks.Select(m => m.Title));
            Assert.Equal(new[] { PropertyBagType.Driver, PropertyBagType.Queue, PropertyBagType.User }, marks.Skip(1).Select(m => m.Content.Source));
            Assert.True(wm.SelectedWatermark.IsEmpty);
        }

        [Fact]
        public void NewTextImageAndTemplatedWatermarksAreCreatedForEditing()
        {
            string file = Path.Combine(Path.GetTempPath(), "vallania-tests", Guid.NewGuid().ToString("N") + ".png");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllBytes(file, new byte[] { 0x89, 0x50, 0x4E, 0x47 });
            IContext context = Printer.Open();
            var wm = Watermarks(context, file);

            wm.NewTextWatermarkCommand.Execute(null);
            Assert.True(wm.IsEditing && wm.SelectedWatermark.IsText && wm.SelectedWatermark.IsMutable);
            wm.SaveEditCommand.Execute(null);

            wm.NewImageWatermarkCommand.Execute(null);
            Assert.True(wm.IsEditing && wm.SelectedWatermark.IsImage);
            Assert.Equal(file, wm.SelectedWatermark.ImageFileName);
            Assert.Equal(file, context.PrintQueueData.UserTicket.GetParameterInit("lorriria:PageWatermarkImageFile").GetValueString());
            wm.SaveEditCommand.Execute(null);

            wm.NewTemplatedTextWatermarkCommand.Execute(null);
            wm.SaveEditCommand.Execute(null);
            wm.NewTemplatedTextWatermarkCommand.Execute(null);
            Assert.True(wm.SelectedWatermark.IsTemplatedText);
            Assert.Equal("Name", wm.TemplatedOptionList.Single().DisplayString);
            Assert.Equal("{IDS_Custom_Name}", wm.SelectedWatermark.TextString);
            Assert.Equal(new[] { "New Watermark 1", "New Watermark 2" },
                wm.Options.Cast<IWatermarkOptionViewModel>().Where(m => m.IsTemplatedText).Select(m => m.Title));
            Assert.Equal(7, wm.Options.Count);
            Assert.All(wm.Options.Skip(3).Cast<IWatermarkOptionViewModel>(), m => Assert.Equal(PropertyBagType.User, m.Content.Source));
        }

        [Fact]
        public void AnEditedWatermarkIsStoredInTheUserBagCancelRestoresItAndDeleteRemovesIt()
        {
            IContext context = Printer.Open();
            var wm = Watermarks(context);
            wm.IsNewButtonClicked = true;
            wm.NewTextWatermarkCommand.Execute(null);
            IWatermarkOptionViewModel mark = wm.SelectedWatermark;
            string font = wm.FontListFeature.Options.Last().Name;

            mark.TextString = "SECRET";
            wm.FontListFeature.SelectedOption = wm.FontListFeature.Options[font];
            mark.TextFontSize = 48;
            mark.TextAngle = 30;
            wm.FontColorFeature.SelectedOption = wm.FontColorFeature.Options["#FF0000FF"];
            wm.BorderFeature.SelectedOption = wm.BorderFeature.Options["lorriria:Circle"];
            wm.PlacementFeature.SelectedOption = wm.PlacementFeature.Options["lorriria:TopLeft"];
            wm.SaveEditCommand.Execute(null);

            Assert.DoesNotContain(Confidential, context.PrintQueueData.UserPropertyBag.GetString("Watermarks"));
            var reopened = Watermarks(Printer.Open(keepState: true));
            IWatermarkOptionViewModel saved = Mark(reopened, mark.Name);
            Assert.Equal(("SECRET", font, 48, 30, "#FF0000FF", Borders.Circle, Placement.TopLeft, PropertyBagType.User),
                (saved.TextString, saved.TextFontName, saved.TextFontSize, saved.TextAngle, saved.TextColor, saved.Border, saved.Placement, saved.Content.Source));

            reopened.SelectedWatermark = saved;
            reopened.EditWatermarkCommand.Execute(null);
            saved.TextString = "CHANGED";
            saved.TextFontSize = 10;
            reopened.BorderFeature.SelectedOption = reopened.BorderFeature.Options["lorriria:None"];
            reopened.CancelEditCommand.Execute(null);
            Assert.False(reopened.IsEditing);
            Assert.Same(saved, reopened.SelectedWatermark);
            Assert.Equal(("SECRET", 48), (reopened.SelectedWatermark.TextString, reopened.SelectedWatermark.TextFontSize));
            Assert.Equal("lorriria:Circle", reopened.Context.PrintQueueData.UserTicket.GetFeature("psk:PageWatermark").GetFeature("lorriria:Border").GetOption().GetQName());

            reopened.DeleteWatermarkCommand.Execute(null);
            Assert.Null(reopened.Options[mark.Name]);
            Assert.Null(Watermarks(Printer.Open(keepState: true)).Options[mark.Name]);
        }

        [Fact]
        public void DeletingANewUnsavedWatermarkKeepsTheOneSelectedBefore()
        {
            IContext context = Printer.Open();
            var wm = Watermarks(context);
            wm.IsNewButtonClicked = true;
            wm.SelectedWatermark = Mark(wm, Draft);
            wm.NewTextWatermarkCommand.Execute(null);

            wm.DeleteWatermarkCommand.Execute(null);
            Assert.False(wm.IsEditing);
            Assert.Equal(Draft, wm.SelectedWatermark.Name);
            Assert.Equal(3, wm.Options.Count);
            Assert.Contains(Draft, new PowerShellAPIs(context).GetPropertyValueOf("Watermarks"));
        }

        [Fact]
        public void SelectingAWatermarkWritesItIntoTheTicketAndNoneTakesItOut()
        {
            Printer.NewState();
            var args = Printer.OpenArgs();
            ConsoleContext context = Program.Open(args);
            var wm = Watermarks(context);

            wm.SelectedWatermark = Mark(wm, Confidential);
            Assert.Equal(StandInTicket.S_PT_NO_CONFLICT, Program.Commit(context, args));

            XElement ticket = context.PrintQueueData.UserTicket;
            Assert.Equal("psk:Text", ticket.GetFeature("psk:PageWatermark").GetOption().GetQName());
            Assert.Equal(new[] { "CONFIDENTIAL", "45", "#FF808080", "Arial", "1", Confidential },
                new[] { "psk:PageWatermarkTextText", "psk:PageWatermarkTextAngle", "psk:PageWatermarkTextColor", "lorriria:PageWatermarkTextFont", "lorriria:PageWatermarkTextBold", "lorriria:PageWatermarkName" }
                    .Select(p => ticket.GetParameterInit(p).GetValueString()));
            Assert.True(Mark(wm, Confidential).IsSelected);

            IContext next = Printer.Open(keepState: true);
            var reopened = Watermarks(next);
            Assert.Equal(Confidential, reopened.SelectedWatermark.Name);

            reopened.SelectedWatermark = (IWatermarkOptionViewModel)reopened.Options[0];
            XElement option = next.PrintQueueData.UserTicket.GetFeature("psk:PageWatermark").GetOption();
            Assert.Equal("lorriria:Exclude", option.GetQName());
            Assert.Empty(option.Descendants());
            Assert.False(Mark(reopened, Confidential).IsSelected);
        }

        [Fact]
        public void ATicketWithoutTheWatermarkFeatureGetsItBackWithItsSubFeatures()
        {
            Printer.NewState();
            XElement ticket = XElement.Load(Path.Combine(Printer.Folder, "PrintTicket.xml"));
            ticket.GetFeature("psk:PageWatermark").Remove();
            Directory.CreateDirectory(StandInPrintSystem.GetStateFolder("ALTAVIA"));
            ticket.Save(Path.Combine(StandInPrintSystem.GetStateFolder("ALTAVIA"), "PrintTicket.xml"));
            IContext context = Printer.Open(keepState: true);
            var wm = Watermarks(context);

            wm.SelectedWatermark = Mark(wm, Draft);

            XElement feature = context.PrintQueueData.UserTicket.GetFeature("psk:PageWatermark");
            Assert.Equal("psk:Text", feature.GetOption().GetQName());
            Assert.Equal(new[] { "lorriria:Center", "lorriria:Rectangle", "psk:Overlay", "lorriria:AllPages" },
                feature.GetFeatures().Select(f => f.GetOption().GetQName()));
            Assert.Equal("DRAFT", context.PrintQueueData.UserTicket.GetParameterInit("psk:PageWatermarkTextText").GetValueString());
        }

        [Fact]
        public void AltaviaFixedWatermarksAreLockedAndQueueWatermarksAreSavedThroughPowerShell()
        {
            IContext context = Printer.Open();
            var wm = Watermarks(context);
            foreach (string id in new[] { Confidential, Draft })
            {
                wm.SelectedWatermark = Mark(wm, id);
                Assert.False(wm.CanEditSelected || wm.CanDeleteSelected);
            }
            wm.NewTextWatermarkCommand.Execute(null);
            wm.SelectedWatermark.TextString = "MINE";
            wm.SaveEditCommand.Execute(null);
            Assert.True(wm.CanEditSelected && wm.CanDeleteSelected);

            wm.SelectedWatermark = Mark(wm, Draft);
            wm.SelectedWatermark.TextFontSize = 120;
            wm.SelectedWatermark.Border = Borders.Circle;
            wm.SavePredefinedWMs();

            string queue = new PowerShellAPIs(context).GetPropertyValueOf("Watermarks");
            Assert.Contains("<FontSize>120</FontSize>", queue);
            Assert.Contains("<Border>Circle</Border>", queue);
            var reread = (IStoredTextWatermark)Store(context).Load().Single(m => m.ID == new Guid(Draft));
            Assert.Equal((120, Borders.Circle, PropertyBagType.Queue), (reread.FontSize, reread.Border, reread.Source));

            var logo = Store(context).CreateImage("Logo", "logo.png");
            new PowerShellAPIs(context).SetPropertyValueOf("Watermarks", XmlSerialization.SerializeToString(
                new WatermarkStore.StoredWatermarks { List = new List<WatermarkStore.StoredWatermark> { (WatermarkStore.StoredWatermark)logo } }));
            wm = Watermarks(context);
            wm.SelectedWatermark = Mark(wm, logo.ID.ToString());
            wm.SelectedWatermark.Border = Borders.Circle;
            wm.SavePredefinedWMs();
            Assert.False(wm.IsSaveIsInProgress);
            Assert.Equal(Borders.Circle, Store(context).Load().Single(m => m.ID == logo.ID).Border);
        }

        [Fact]
        public void Ver2OffsetsFollowTheUnitSettingAndDeletingAQueueWatermarkRewritesTheQueue()
        {
            IContext context = Printer.OpenGeneric();
            var wm = Watermarks<WatermarkFeatureViewModelVer2>(context);
            wm.NewTextWatermarkCommand.Execute(null);
            var mark = (WatermarkOptionViewModelver2)wm.SelectedWatermark;

            mark.HorizontalOffset = "1";
            Assert.Equal((25400, "inches"), (mark.OffsetWidth, mark.Unit));
            context.PrintQueueData.ConverterChecked = true;
            Assert.Equal((25.4.ToString(), "mm"), (mark.HorizontalOffset, mark.Unit));
            mark.VerticalOffset = "1000";
            wm.SaveEditCommand.Execute(null);
            Assert.Equal((25400, 200000), (mark.OffsetWidth, mark.OffsetHeight));

            wm.EditWatermarkCommand.Execute(null);
            mark.VerticalOffset = "0";
            wm.CancelEditCommand.Execute(null);
            Assert.Same(mark, wm.SelectedWatermark);
            Assert.Equal(200000, mark.OffsetHeight);

            wm.SelectedWatermark = Mark(wm, Draft);
            wm.DeleteWatermarkCommand.Execute(null);
            Assert.Null(wm.Options[Draft]);
            Assert.DoesNotContain(Draft, new PowerShellAPIs(context).GetPropertyValueOf("Watermarks"));
        }

        [Fact]
        public void AnEmptyTextAndThe33rdWatermarkAreRefused()
        {
            var wm = Watermarks(Printer.Open());
            wm.SelectedWatermark = (IWatermarkOptionViewModel)wm.Options[0];
            wm.EditWatermarkCommand.Execute(null);
            Assert.False(wm.IsEditing);

            wm.NewTextWatermarkCommand.Execute(null);
            Assert.False(wm.IsSaveOKButtonEnabled || wm.IsEditingAndValid);
            wm.SelectedWatermark.TextString = "X";
            Assert.True(wm.IsSaveOKButtonEnabled && wm.IsEditingAndValid);
            wm.SaveEditCommand.Execute(null);

            for (int i = 0; wm.IsNewButtonEnabled && i < 40; i++)
            {
                wm.NewTextWatermarkCommand.Execute(null);
                wm.SelectedWatermark.TextString = "X";
                wm.SaveEditCommand.Execute(null);
            }
            Assert.Equal(32, wm.Options.Count);
            Assert.False(wm.IsNewCreationPermitted);
        }

        [Fact]
        public void PowerShellReadsAndWritesTheQueuePropertiesOfTheStandInPrinter()
        {
            IContext context = Printer.Open();
            var powershell = new PowerShellAPIs(context);

            Assert.Equal("Installed", powershell.GetPropertyValueOf("Config:Tray3"));
            powershell.SetPropertyValueOf("Config:Tray3", "NotInstalled");

            Assert.Equal("NotInstalled", powershell.GetPropertyValueOf("Config:Tray3"));
            Assert.Equal("NotInstalled", context.PrintQueueData.QueuePropertyBag.GetString("Config:Tray3"));
            Assert.Null(powershell.GetPropertyValueOf("Nothing"));
        }
    }
}
