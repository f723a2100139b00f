using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Vallania.ALTAVIA;
using Vallania.DriverProperties;
using Vallania.Example;
using Vallania.Overrides;
using Vallania.PrinterExtension.Serialization;
using Vallania.PrintSchema;
using Vallania.PrintSchema.Models;
using Vallania.PrintSchema.Models.Custom;
using Vallania.PrintSchema.ViewModels;
using Vallania.Resources;
using Vallania.Serialization;
using Vallania.StandIn;
using Xunit;

namespace Vallania.Tests
{
    /// <summary>
    /// J10 on the stand-in ALTAVIA printer as Context.Initialize builds it: the driver config
    /// (overrides, UI images, media sizes), help, string resources, units and the inch/mm setting.
    /// </summary>
    public class ConfigTests
    {
        private const string CollatePath = "/psf:Feature[@name='psk:DocumentCollate']";
        private const string A4Path = "/psf:Feature[@name='psk:PageMediaSize']/psf:Option[@name='psk:ISOA4']";

        [Fact]
        public void DriverOverridesReplaceDisplayNameAndHelpByPrintSchemaPath()
        {
            ConsoleContext context = Printer.Open();
            IPrintQueueData data = context.PrintQueueData;

            IFeatureViewModel collate = data.Features["psk:DocumentCollate"];
            Assert.Equal("Collate Copies", collate.DisplayName);
            Program.Apply(data, "psk:JobCopiesAllDocuments=2");
            Assert.Equal("Keep the pages of each copy together.", collate.HelpText);
            IOptionViewModel a4 = data.Features["psk:PageMediaSize"].Options["psk:ISOA4"];
            Assert.IsType<OverrideObjectData>(a4.DisplayNameObject);
            Assert.Equal(Strings.TIS_GUI_STR_A4, a4.DisplayName);
            Assert.Equal("A5", data.Features["psk:PageMediaSize"].Options["psk:ISOA5"].DisplayName);

            // "//suffix": the feature matches, its options (longer paths) do not.
            IFeatureViewModel orientation = data.Features["psk:PageOrientation"];
            Assert.Equal(Strings.IDS_HELP_Orientation, orientation.HelpText);
            Assert.NotEqual(Strings.IDS_HELP_Orientation, orientation.Options["psk:Portrait"].HelpText);

            Assert.Equal(data.Overrides.Overrides.Count, OverridesConfig.Fetch(context).Overrides.Count);
        }

        [Fact]
        public void WithoutTheOverridesDriverPropertyTheCapsNamesStay()
        {
            Printer.NewState();
            XElement bag = XElement.Load(Path.Combine(Printer.Folder, "DriverProperties.xml"));
            bag.Elements("Property").Single(p => (string)p.Attribute("Name") == OverridesConfig.PROPERTYNAME).Remove();
            string state = StandInPrintSystem.GetStateFolder("ALTAVIA");
            Directory.CreateDirectory(state);
            bag.Save(Path.Combine(state, "DriverProperties.xml"));

            IPrintQueueData data = Printer.Open(keepState: true).PrintQueueData;

            Assert.Empty(data.Overrides.Overrides);
            Assert.Equal("Collate", data.Features["psk:DocumentCollate"].DisplayName);
            Assert.Equal("ISO A4", data.Features["psk:PageMediaSize"].Options["psk:ISOA4"].DisplayName);
        }

        [Fact]
        public void ViewModelsGetTheDriversImagesThroughTheImageLocalizer()
        {
            ConsoleContext context = Printer.Open();
            IPrintQueueData data = context.PrintQueueData;

            IFeatureViewModel orientation = data.Features["psk:PageOrientation"];
            Assert.Equal("ORIENTATION_PORTRAIT.png", orientation.IconResourceID);
            Assert.Equal("ORIENTATION_LANDSCAPE.png", orientation.Options["psk:Landscape"].IconResourceID);
            // OEM names match without prefix, told apart by their parent.
            Assert.Equal("FRONTCOVER_NONE.png", data.Features["lorriria:DocumentCoverFront"].Options["lorriria:NoCover"].IconResourceID);
            Assert.Equal("BACKCOVER_NONE.png", data.Features["lorriria:DocumentCoverBack"].Options["lorriria:NoCover"].IconResourceID);
            Assert.Equal("DIRECTION_TOP.png", data.GetImageResourceIDForValue(context, "Top", ElementHint.option));
            // The hint picks the list: a feature's image is no parameter's.
            Assert.Null(data.GetImageResourceIDForModel(context, orientation.Model, ElementHint.parameter));
            Assert.Null(data.Features["psk:PageMediaType"].IconResourceID);
        }

        [Fact]
        public void AnOptionIconFollowsTheOrientation()
        {
            ConsoleContext context = Printer.Open();
            IFeatureViewModel orientation = context.PrintQueueData.Features["psk:PageOrientation"];
            IOptionViewModel oneSided = context.PrintQueueData.Features["psk:JobDuplexAllDocumentsContiguously"].Options["psk:OneSided"];
            oneSided.IconResourceIDObject = new IconResourceIDProvider(context, oneSided, orientation, null, IconResourceIDProvider.GetFeatureSelectedOptionKey);
            int changes = 0;
            ((INotifyPropertyChanged)oneSided).PropertyChanged += (s, e) => changes += e.PropertyName == "IconResourceID" ? 1 : 0;

            Assert.Equal("psk_OneSided_psk_Portrait.png", oneSided.IconResourceID);
            orientation.SelectedOption = orientation.Options["psk:Landscape"];
            Assert.Equal("psk_OneSided_psk_Landscape.png", oneSided.IconResourceID);
            Assert.True(changes > 0);
        }

        [Fact]
        public void HelpComesFromTheHelpProvider()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;

            Assert.IsAssignableFrom<Vallania.Help.BaseHelpProvider>(Vallania.Help.Help.Provider);
            Assert.Equal(Strings.IDS_HELP_Collate, Vallania.Help.Help.GetHelpString("IDS_HELP_Collate"));
            Assert.Null(data.Features["psk:JobInputBin"].HelpText);

            Program.Apply(data, "psk:PageMediaSize=lorriria:UserForm1");
            Assert.Equal("Conflicts - Paper Size::User Form 1", data.Features["psk:JobInputBin"].Options["lorriria:Tray1"].HelpText);

            Vallania.Help.Help.Provider = null;
            Assert.Null(Vallania.Help.Help.GetHelpString("Conflicts"));
        }

        [Fact]
        public void TheStringLocalizerAnswersEveryKeyAndFallsBackOnTheDefault()
        {
            var strings = Printer.Open().StringResources;
            string value;

            foreach (PropertyInfo key in typeof(Strings).GetProperties(BindingFlags.Public | BindingFlags.Static).Where(p => p.PropertyType == typeof(string)))
            {
                Assert.True(strings.GetStringResource(key.Name, out value), key.Name);
                Assert.Equal(key.GetValue(null), value);
            }

            Assert.True(strings.GetStringResource("IDS_NO_SUCH_KEY", out value, "fallback"));
            Assert.Equal("fallback", value);
            Assert.False(strings.GetStringResource("IDS_NO_SUCH_KEY", out value));
            Assert.Null(value);
            Assert.Null(strings.GetStringResourceAsync("IDS_NO_SUCH_KEY").Result);
        }

        [Fact]
        public void InstalledCustomAndDevModeMediaSizes()
        {
            ConsoleContext context = Printer.Open();
            IPrintQueueData data = context.PrintQueueData;
            IFeatureViewModel sizes = data.Features["psk:PageMediaSize"];
            IOptionViewModel tray1 = data.Features["psk:JobInputBin"].Options["lorriria:Tray1"];

            // A size the driver does not list counts as custom: it conflicts with Tray 1.
            Assert.Contains(DriverProperties.MediaSize.Fetch(context).Records, r => r.PrintTicketOptionName == "psk:ISOA4" && r.ID == "9");
            Program.Apply(data, "psk:PageMediaSize=lorriria:UserForm1");
            Assert.False(tray1.IsValid);
            Program.Apply(data, "psk:PageMediaSize=psk:ISOA4");
            Assert.True(tray1.IsValid);

            var dm = MediaSizeDMMapping.GetDMValPaperMapping(sizes.Options);
            Assert.Equal("psk:NorthAmericaLetter", dm[1]);
            Assert.Equal("lorriria:JISExec", dm[MediaSizeDMMapping.DMPAPER_FORCECUSTOM_MAX]);
            Assert.Equal("lorriria:UserForm1", dm[MediaSizeDMMapping.DMPAPER_FORCECUSTOM_MIN]);
            Assert.Equal(9, dm.Single(p => p.Value == "psk:ISOA4").Key);
            // Another printer's sizes, without JISExec, get a mapping of their own.
            var other = MediaSizeDMMapping.GetDMValPaperMapping(new NamedItemList<IOptionViewModel>(sizes.Options.Where(o => o.Name != "lorriria:JISExec")));
            Assert.DoesNotContain("lorriria:JISExec", other.Values);

            var model = (MediaSizeFeatureModel)sizes.Model;
            model.AddMediaSize(new Vallania.Media.MediaSize { Name = "Postcard", Width = 100000, Height = 148000 });
            IOptionModel postcard = model.Options.Last();
            Assert.Equal("Postcard", postcard.DisplayName);
            model.SelectedOption = postcard;
            XElement ticketOption = data.UserTicket.GetFeature("psk:PageMediaSize").GetOption();
            Assert.Equal("148000", ticketOption.GetScoredProperty("psk:MediaSizeHeight").GetValueString());
        }

        [Fact]
        public void UtilsConvertMicronsAndTellMetricSizes()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;

            Assert.Equal(1, Utils.ConvertFromMicrons(25400));
            Assert.Equal(25.4, Utils.ConvertFromMicrons(25400, "mm"));
            Assert.Equal(72, Utils.ConvertFromMicrons(25400, "pt"));
            Assert.Equal(6, Utils.ConvertFromMicrons(25400, "pc"));
            Assert.Equal(25400, Utils.ConvertToMicrons(1));
            Assert.Equal(25400, Utils.ConvertToMicrons(25.4, "mm"));
            Assert.Equal(25400, Utils.ConvertToMicrons(72, "points"));
            Assert.Equal("error", Utils.ConvertUnit(new object[] { 1, "inches", "mm" }));
            Assert.Null(Utils.ConvertBack("five mm"));

            Assert.Equal(new[] { "psk:ISOA4", "psk:ISOA5", "lorriria:JISExec" },
                data.Features["psk:PageMediaSize"].Options.Select(o => o.Name).Where(Utils.IsMetricMediaSize));
        }

        [Fact]
        public void TheInchMmSettingIsKeptInTheUserBagAndReadBack()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            var binding = (BindingViewModel)data.Features["vm:Binding"];
            Assert.Equal("inches", data.InchMMUnit);

            binding.ConverterChecked = true;
            binding.ShiftValue = "5";

            Assert.Equal("mm", data.InchMMUnit);
            Assert.Equal("5000", data.Parameters["psk:DocumentBindingGutter"].Value);
            IPrintQueueData reopened = Printer.Open(keepState: true).PrintQueueData;
            Program.Apply(reopened, "psk:DocumentBindingGutter=5000");
            Assert.Equal("5", ((BindingViewModel)reopened.Features["vm:Binding"]).ShiftValue);
            Assert.Equal("mm", reopened.InchMMUnit);
            Assert.True(reopened.ConverterChecked);
        }

        [Fact]
        public void DriverConfigTypesRoundTripThroughXml()
        {
            ConsoleContext context = Printer.Open();
            var overrides = (OverridesConfig)context.PrintQueueData.Overrides;

            var back = XmlSerialization.DeserializeString<OverridesConfig>(XmlSerialization.SerializeToString(overrides));
            back.Initialize(context);
            Assert.Equal(overrides.Overrides.Select(o => o.ElementPath), back.Overrides.Select(o => o.ElementPath));
            Assert.Equal("Collate Copies", back[CollatePath].DisplayNameOverride.Object);
            Assert.Equal(Strings.TIS_GUI_STR_A4, back[A4Path].DisplayNameOverride.Object.ToString());

            DriverProperties.MediaSize records = DriverProperties.MediaSize.Fetch(context);
            var byName = (DriverProperties.MediaSize)XmlSerialization.DeserializeString(
                typeof(DriverProperties.MediaSize).FullName, XmlSerialization.SerializeToStringFragment(records), null, "MediaSize");
            Assert.Equal(records.Records.Select(r => r.PrintTicketOptionName), byName.Records.Select(r => r.PrintTicketOptionName));

            string encoded = XmlSerialization.SerializeToStringFragment(new Base64TextElement { RawText = "Vallania ✓" });
            Assert.DoesNotContain("Vallania", encoded);
            Assert.Equal("Vallania ✓", XmlSerialization.DeserializeString<Base64TextElement>(encoded).RawText);

            var postcard = new Vallania.Media.MediaSize { Name = "Postcard", Width = 100000, Height = 148000, Left = 4000 };
            var sizes = new Vallania.Media.MediaSizes();
            sizes.Items.Add(postcard);
            Assert.True(postcard.IsEqual(Vallania.Media.MediaSizes.Deserialize(Vallania.Media.MediaSizes.Serialize(sizes)).Items.Single()));
        }
    }
}
