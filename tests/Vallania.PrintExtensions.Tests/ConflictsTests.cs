using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Vallania.ALTAVIA;
using Vallania.Conflicts;
using Vallania.Example;
using Vallania.Localization;
using Vallania.PrintConfig.Adapters;
using Vallania.PrintSchema.ViewModels;
using Xunit;

namespace Vallania.Tests
{
    /// <summary>
    /// J5 conflicts through the queue data as Context.Initialize builds it: the built-in rules of
    /// PrintQueueData, the driver's InvalidCombos, the ALTAVIA rules and the example's print of them.
    /// </summary>
    public class ConflictsTests
    {
        /// <summary>Opens on the current state, applies the settings, commits and opens again.</summary>
        private static IPrintQueueData CommitAndReopen(params string[] settings)
        {
            var args = Printer.OpenArgs();
            ConsoleContext context = Program.Open(args);
            foreach (string setting in settings)
            {
                Assert.Null(Program.Apply(context.PrintQueueData, setting));
            }
            Program.Commit(context, args);
            return Printer.Open(keepState: true).PrintQueueData;
        }

        /// <summary>The console platform over the stand-in printer's caps less the named features and parameters.</summary>
        private class TrimmedContext : ConsoleContext
        {
            private readonly string[] m_missing;

            public TrimmedContext(string[] missing) { m_missing = missing; }

            protected override IPrintQueueData BuildPrintQueueDataObject(PrinterExtensionEventArgs peEventArgs)
            {
                IPrintQueueData data = base.BuildPrintQueueDataObject(peEventArgs);
                data.Capabilities.Elements().Where(e => m_missing.Contains((string)e.Attribute("name"))).Remove();
                return data;
            }
        }

        [Fact]
        public void BuiltInRulesMarkTheConflictedSettingWithItsReasonAndUndoingLowersIt()
        {
            IPrintQueueData data = Printer.OpenGeneric().PrintQueueData;
            IFeatureViewModel duplex = data.Features["psk:JobDuplexAllDocumentsContiguously"];
            IOptionViewModel twoSided = duplex.Options["psk:TwoSidedLongEdge"];
            int counts = 0, states = 0;
            twoSided.ConflictCountChanged += (s, e) => counts++;
            twoSided.ConflictedStateChanged += (s, e) => states++;

            // booklet against one-sided and two-sided duplex
            Program.Apply(data, "psk:DocumentBinding=psk:Booklet");
            Assert.False(twoSided.IsValid);
            Assert.False(duplex.Options["psk:OneSided"].IsValid);
            Assert.Equal("Conflicts - Binding::Booklet", twoSided.HelpText);
            Assert.Equal("Booklet", Assert.Single(twoSided.CurrentConflicts).Target.ToString());
            Program.Apply(data, "psk:DocumentBinding=psk:None");
            Assert.True(twoSided.IsValid);
            Assert.Equal(2, counts);
            Assert.Equal(2, states);

            // poster against n-up and booklet
            Program.Apply(data, "psk:PagePoster=lorriria:Poster2x2");
            Assert.Equal("Conflicts - Poster::2 x 2", data.Features["psk:DocumentNUp"].HelpText);
            Assert.False(data.Features["psk:DocumentBinding"].Options["psk:Booklet"].IsValid);
            Program.Apply(data, "psk:PagePoster=lorriria:PosterOff");
            Assert.True(data.Features["psk:DocumentNUp"].IsValid);
            Program.Apply(data, "psk:DocumentNUp=lorriria:NUp2");
            Assert.Equal("Conflicts - Pages per Sheet::2", data.Features["psk:PagePoster"].HelpText);

            // zoom against target size
            Program.Apply(data, "lorriria:PageScaling5=lorriria:CustomSquare");
            Assert.Equal("Conflicts - Zoom::Custom", data.Features["psk:PageScaling"].SubFeatures["lorriria:TargetMediaSize"].HelpText);

            // copies against collate: the driver's help override gives way to the reason
            IFeatureViewModel collate = data.Features["psk:DocumentCollate"];
            Assert.Equal("Conflicts - Copies", collate.HelpText);
            Program.Apply(data, "psk:JobCopiesAllDocuments=2");
            Assert.True(collate.IsValid);
            Assert.Equal("Keep the pages of each copy together.", collate.HelpText);
        }

        [Fact]
        public void TheDriversInvalidCombosConflictBothWays()
        {
            IPrintQueueData data = Printer.OpenGeneric().PrintQueueData;
            IFeatureViewModel bin = data.Features["psk:JobInputBin"];
            IFeatureViewModel size = data.Features["psk:PageMediaSize"];

            // a plain pair
            Program.Apply(data, "psk:PageMediaType=lorriria:envelope");
            Assert.Equal("Conflicts - Paper Type::Envelope", data.Features["psk:JobDuplexAllDocumentsContiguously"].Options["psk:TwoSidedLongEdge"].HelpText);

            // a media type against an input bin, on the page and on the front cover's sub-features
            Program.Apply(data, "psk:PageMediaType=psk:Transparency");
            Assert.False(bin.Options["lorriria:Tray2"].IsValid);
            Assert.True(data.Features["psk:JobDuplexAllDocumentsContiguously"].Options["psk:TwoSidedLongEdge"].IsValid);
            // names without a prefix take lorriria: (JobUserResolution Fine)
            Assert.Equal("Conflicts - Paper Type::Transparency", data.Features["lorriria:JobUserResolution"].Options["lorriria:Fine"].HelpText);
            IFeatureViewModel cover = data.Features["lorriria:DocumentCoverFront"];
            Program.Apply(data, "lorriria:DocumentCoverFront=lorriria:BlankCover");
            cover.SubFeatures["lorriria:MediaType"].SelectedOption = cover.SubFeatures["lorriria:MediaType"].Options["psk:Transparency"];
            Assert.Equal("Conflicts - Paper Type::Transparency", cover.SubFeatures["lorriria:InputBin"].Options["lorriria:Tray2"].HelpText);

            // a custom media size pair: sizes the driver does not install against Tray 1
            Program.Apply(data, "psk:PageMediaSize=lorriria:UserForm1");
            Assert.Equal("Conflicts - Paper Size::User Form 1", bin.Options["lorriria:Tray1"].HelpText);
            Program.Apply(data, "psk:PageMediaSize=psk:ISOA5");
            Assert.True(bin.Options["lorriria:Tray1"].IsValid);
            Program.Apply(data, "psk:JobInputBin=lorriria:Tray1");
            Assert.False(size.Options["lorriria:UserForm1"].IsValid);
            Assert.True(size.Options["psk:ISOA4"].IsValid);
        }

        [Fact]
        public void AltaviaRulesSetCollateByCopiesAndTieNUpToBookletScalingAndTargetSize()
        {
            Printer.NewState();

            // with 1 copy, collate is off
            IPrintQueueData data = CommitAndReopen("psk:DocumentCollate=psk:Collated");
            Assert.Equal("psk:Uncollated", data.Features["psk:DocumentCollate"].SelectedOption.Name);

            // n-up against booklet, scaling and target size
            Program.Apply(data, "psk:DocumentNUp=lorriria:NUp2");
            Assert.Equal("Conflicts - Pages per Sheet::2", data.Features["psk:DocumentBinding"].Options["psk:Booklet"].HelpText);
            Assert.Equal("Conflicts - Pages per Sheet::2", data.Features["psk:PageScaling"].HelpText);
            Assert.False(data.Features["psk:PageScaling"].SubFeatures["lorriria:TargetMediaSize"].IsValid);
            Program.Apply(data, "psk:DocumentNUp=lorriria:NUp1");
            Assert.True(data.Features["psk:DocumentBinding"].Options["psk:Booklet"].IsValid);
            Assert.True(data.Features["psk:PageScaling"].IsValid);

            // a booklet turns collate on and holds it, whatever the copies
            data = CommitAndReopen("psk:DocumentBinding=psk:Booklet");
            IFeatureViewModel collate = data.Features["psk:DocumentCollate"];
            Assert.Equal("psk:Collated", collate.SelectedOption.Name);
            Assert.Equal(2, collate.CurrentConflicts.Count);
            int states = 0;
            collate.ConflictedStateChanged += (s, e) => states++;
            Program.Apply(data, "psk:JobCopiesAllDocuments=2");
            Assert.Equal("Conflicts - Binding::Booklet", collate.HelpText);
            Assert.Equal(0, states);
        }

        [Fact]
        public void AltaviaRulesTieMediaTypesTraysTargetSizesAndCovers()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            IFeatureViewModel type = data.Features["psk:PageMediaType"];
            IFeatureViewModel target = data.Features["psk:PageScaling"].SubFeatures["lorriria:TargetMediaSize"];
            IFeatureViewModel cover = data.Features["lorriria:DocumentCoverFront"];

            // media type against input bin, and against target size
            Assert.Equal("Conflicts - Paper Source::Auto Select", type.Options["lorriria:recycled"].HelpText);
            Program.Apply(data, "psk:PageMediaType=lorriria:envelope");
            Assert.Equal("Conflicts - Paper Type::Envelope", target.Options["psk:ISOA5"].HelpText);
            Assert.True(target.Options["psk:ISOA4"].IsValid);
            Program.Apply(data, "psk:PageMediaType=psk:Plain");

            // trays against target size
            Program.Apply(data, "psk:JobInputBin=lorriria:Tray2");
            Assert.True(type.Options["lorriria:recycled"].IsValid);
            Assert.Equal("Conflicts - Paper Source::Tray 2", target.Options["psk:ISOA5"].HelpText);
            Program.Apply(data, "psk:JobInputBin=lorriria:Tray1");
            Assert.True(target.Options["psk:ISOA5"].IsValid);

            // the cover's tray against the cover's media type
            Program.Apply(data, "lorriria:DocumentCoverFront=lorriria:BlankCover");
            cover.SubFeatures["lorriria:InputBin"].SelectedOption = cover.SubFeatures["lorriria:InputBin"].Options["lorriria:Tray3"];
            Assert.Equal("Conflicts - Paper Source::Tray 3", cover.SubFeatures["lorriria:MediaType"].Options["psk:Transparency"].HelpText);
            Assert.False(target.Options["psk:ISOA5"].IsValid);
            cover.SubFeatures["lorriria:InputBin"].SelectedOption = cover.SubFeatures["lorriria:InputBin"].Options["lorriria:Tray1"];
            Assert.True(cover.SubFeatures["lorriria:MediaType"].Options["psk:Transparency"].IsValid);
        }

        [Theory]
        [InlineData("psk:DocumentCollate")]
        [InlineData("psk:JobCopiesAllDocuments")]
        [InlineData("psk:DocumentBinding")]
        [InlineData("lorriria:DocumentCoverFront")]
        [InlineData("psk:PageScaling psk:PageMediaSize lorriria:JobUserResolution")]
        public void ConflictsAreBuiltForCapsWithoutAFeatureTheRulesName(string missing)
        {
            Printer.NewState();
            var strings = new StringResourceLocalizer();
            var factory = new ModelViewModelFactoryALTAVIA();
            var context = new TrimmedContext(missing.Split(' '));
            context.Initialize(Printer.OpenArgs(), new ConsoleHelpProvider(strings), strings, factory, factory, new ImageResourceLocalizer());
            IPrintQueueData data = context.PrintQueueData;

            // the driver's combos, built last, are there
            Program.Apply(data, "psk:PageMediaType=lorriria:envelope");
            Assert.Equal("Conflicts - Paper Type::Envelope", data.Features["psk:JobDuplexAllDocumentsContiguously"].Options["psk:TwoSidedLongEdge"].HelpText);
        }

        [Fact]
        public void ConflictsWithTheSameTargetAreOneInAHashSet()
        {
            IFeatureViewModel collate = Printer.Open().PrintQueueData.Features["psk:DocumentCollate"];

            Assert.Single(new[] { new Conflict(collate), new Conflict(collate) }.ToHashSet());
        }

        [Fact]
        public void TheExamplePrintsAConflictedFeatureWithItsReason()
        {
            Printer.NewState();
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                Program.Main(new[] { Printer.Folder, "psk:DocumentNUp=lorriria:NUp2", "psk:DocumentBinding=psk:Booklet" });
            }
            finally
            {
                Console.SetOut(console);
            }

            string nl = Environment.NewLine;
            Assert.Contains("psk:DocumentBinding (Binding): psk:Booklet (Booklet)" + nl + "  conflict: Conflicts - Pages per Sheet::2" + nl, output.ToString());
            Assert.Contains("psk:DocumentNUp (Pages per Sheet): lorriria:NUp2 (2)" + nl + "  conflict: Conflicts - Binding::Booklet" + nl, output.ToString());
            Assert.Contains("psk:DocumentCollate (Collate Copies): psk:Uncollated (Uncollated)" + nl + "  conflict: Conflicts - Copies,Binding::Booklet" + nl, output.ToString());
        }
    }
}
