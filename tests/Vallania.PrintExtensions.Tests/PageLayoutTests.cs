using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Vallania.ALTAVIA.PrintSchema.ViewModels;
using Vallania.Example;
using Vallania.Overlays;
using Vallania.PrintSchema;
using Vallania.PrintSchema.ViewModels;
using Vallania.PrintSchema.ViewModels.NUp;
using Xunit;

namespace Vallania.Tests
{
    /// <summary>
    /// J8, page layout: the feature view models that the factories build on the stand-in ALTAVIA printer.
    /// </summary>
    public class PageLayoutTests
    {
        [Fact]
        public void ChoosingADuplexOptionSelectsTheManualDuplexOptionAndShowsTheDriversInstructions()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            var duplex = (DuplexViewModel)data.Features["psk:JobDuplexAllDocumentsContiguously"];
            IFeatureViewModel manual = data.Features["lorriria:JobManualDuplex"];

            duplex.SelectedOption = duplex.Options["psk:TwoSidedShortEdge"];

            Assert.Equal("lorriria:ManualShortEdge", manual.SelectedOption.Name);
            Assert.Equal("lorriria:ManualShortEdge", data.UserTicket.GetFeature("lorriria:JobManualDuplex").GetOption().GetQName());
            Assert.Equal(DuplexMode.Manual, ((DuplexOptionViewModel)duplex.SelectedOption).Mode);
            Assert.True(duplex.IsManualDuplexInstructionVisible);
            Assert.Equal("Manual DuplexPrints on both sides of the paper.", duplex.UIInfo.StringResourceID.StringID);
            Assert.Equal(new[] { "1-Sided", "2-Sided" }, duplex.UIInfo.Icons.Select(i => i.StringID));

            duplex.SelectedOption = duplex.Options["psk:OneSided"];
            Assert.Equal("lorriria:ManualSimplex", manual.SelectedOption.Name);
        }

        [Fact]
        public void NUpOneUpTurnsBordersAndRepeatOffAndTwoUpHasTwoDirectionsThatFollowTheOrientation()
        {
            IPrintQueueData data = Printer.OpenGeneric().PrintQueueData;
            var nup = (NUpFeatureViewModel)data.Features["psk:DocumentNUp"];
            IFeatureViewModel direction = nup.SubFeatures["psk:PresentationDirection"];
            IFeatureViewModel borders = nup.SubFeatures["lorriria:NUpBorders"];

            nup.SelectedOption = nup.Options["lorriria:NUp2"];
            Assert.Equal(new[] { "Left", "Right" }, direction.Options.Select(o => o.DisplayName));
            Assert.True(borders.IsValid);
            borders.SelectedOption = borders.Options["lorriria:On"];
            Assert.Equal("lorriria:On", data.UserTicket.GetFeature("psk:DocumentNUp").GetFeature("lorriria:NUpBorders").GetOption().GetQName());
            nup.NUpRepeat.Options["lorriria:On"].IsSelected = true;

            data.Features["psk:PageOrientation"].SelectedOption = data.Features["psk:PageOrientation"].Options["psk:Landscape"];
            Assert.Equal(new[] { "psk:BottomRight", "psk:TopRight" }, direction.Options.Select(o => o.Name));
            Assert.Equal("psk:BottomRight", direction.SelectedOption.Name);

            nup.SelectedOption = nup.Options["lorriria:NUp1"];
            Assert.Equal("lorriria:Off", borders.SelectedOption.Name);
            Assert.Equal("lorriria:Off", nup.NUpRepeat.SelectedOption.Name);
            Assert.False(borders.IsValid);
            Assert.Equal(5, direction.Options.Count);
            Assert.Equal("lorriria:NUp1", data.UserTicket.GetFeature("psk:DocumentNUp").GetOption().GetQName());
        }

        [Fact]
        public void AltaviaNUpChoicesStayPendingUntilSaveUpdatedOptionsEvenAfterAnOrientationChange()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            var nup = (CombinationViewModelALTAVIA)data.Features["psk:DocumentNUp"];
            var direction = (NupPresentationDirectionViewModelALTAVIA)nup.SubFeatures["psk:PresentationDirection"];
            var borders = (NupBorderViewModelALTAVIA)nup.SubFeatures["lorriria:NUpBorders"];
            Assert.False(direction.IsValid);
            Assert.False(borders.IsValid);
            data.Features["psk:PageOrientation"].SelectedOption = data.Features["psk:PageOrientation"].Options["psk:Landscape"];

            nup.DirtySelectedOption = nup.Options["lorriria:NUp2"];
            direction.UpdateOptions();
            Assert.Equal(new[] { "Top", "Bottom" }, direction.Options.Select(o => o.DisplayName));
            direction.DirtySelectedOption = direction.Options["psk:TopRight"];
            borders.DirtyIsChecked = true;
            Assert.True(direction.IsValid);
            Assert.True(borders.IsValid);
            Assert.Equal("lorriria:NUp1", nup.SelectedOption.Name);
            Assert.Equal("lorriria:Off", borders.SelectedOption.Name);

            nup.SaveUpdatedOptions();

            Assert.Equal("lorriria:NUp2", nup.SelectedOption.Name);
            Assert.True(direction.Options["psk:TopRight"].IsSelected);
            Assert.Equal("lorriria:On", borders.SelectedOption.Name);
            Assert.Equal("psk:TopRight", data.UserTicket.GetFeature("psk:DocumentNUp").GetFeature("psk:PresentationDirection").GetOption().GetQName());

            // Confirmed again after an orientation change, without a new direction: the pending
            // psk:TopRight is not in the portrait list, so the direction the orientation chose stays.
            data.Features["psk:PageOrientation"].SelectedOption = data.Features["psk:PageOrientation"].Options["psk:Portrait"];
            Assert.Equal("psk:LeftBottom", direction.SelectedOption.Name);
            nup.SaveUpdatedOptions();
            Assert.Equal("psk:LeftBottom", direction.SelectedOption.Name);
            Assert.Equal("psk:LeftBottom", data.UserTicket.GetFeature("psk:DocumentNUp").GetFeature("psk:PresentationDirection").GetOption().GetQName());
        }

        [Fact]
        public void AltaviaNUpWithoutADirectionInTheTicketLetsTheOrientationChange()
        {
            Printer.NewState();
            var args = Printer.OpenArgs();
            ConsoleContext context = Program.Open(args);
            context.PrintQueueData.UserTicket.GetFeature("psk:DocumentNUp").Elements().Where(e => (string)e.Attribute("name") == "psk:PresentationDirection").Remove();
            Program.Commit(context, args);
            IPrintQueueData data = Printer.Open(keepState: true).PrintQueueData;
            IFeatureViewModel orientation = data.Features["psk:PageOrientation"];
            Assert.Null(((CombinationViewModelALTAVIA)data.Features["psk:DocumentNUp"]).SubFeatures["psk:PresentationDirection"].SelectedOption);

            orientation.SelectedOption = orientation.Options["psk:Landscape"];

            Assert.Equal("psk:Landscape", data.UserTicket.GetFeature("psk:PageOrientation").GetOption().GetQName());
        }

        [Fact]
        public void BindingSetsEdgeBookletAndShiftInInchesOrMmAndRotatesTheEdgeInLandscape()
        {
            IPrintQueueData data = Printer.OpenGeneric().PrintQueueData;
            var binding = (BindingViewModel)data.Features["vm:Binding"];
            IFeatureViewModel edge = data.Features["psk:DocumentBinding"];

            binding.SelectedOption = binding.Options["psk:BindLeft"];
            Assert.Equal("psk:BindLeft", edge.SelectedOption.Name);
            Assert.True(binding.IsBindingShiftValid);
            Assert.False(binding.IsSignaturePagesValid);

            binding.ShiftValue = "0.5";
            Assert.Equal(12700, binding.BindingShiftParam.Value);
            Assert.Equal("inches", binding.Unit);
            binding.ConverterChecked = true;
            Assert.Equal("mm", binding.Unit);
            Assert.Equal("12.7", binding.ShiftValue);
            binding.ShiftStepValue = 1;
            binding.IncrementValue();
            Assert.Equal(13700, binding.BindingShiftParam.Value);
            binding.PrevValue = 12700;
            binding.PrevSelectedOption = binding.Options["psk:BindTop"];
            binding.CancelShiftCommand.Execute(null);
            Assert.Equal(12700, binding.BindingShiftParam.Value);
            Assert.Equal("psk:BindTop", edge.SelectedOption.Name);

            binding.SelectedOption = binding.Options["psk:Booklet"];
            Assert.True(binding.IsSignaturePagesValid);
            Assert.Equal("psk:Booklet", edge.SelectedOption.Name);

            data.Features["psk:PageOrientation"].SelectedOption = data.Features["psk:PageOrientation"].Options["psk:Landscape"];
            binding.SelectedOption = binding.Options["psk:BindLeft"];
            Assert.True(binding.Commit(true));
            Assert.Equal("psk:BindBottom", data.UserTicket.GetFeature("psk:DocumentBinding").GetOption().GetQName());
        }

        [Fact]
        public void NupBindingCombinesPagesPerSheetWithTheBookletBinding()
        {
            IPrintQueueData data = Printer.OpenGeneric().PrintQueueData;
            var nupBinding = (NupBindingViewModel)data.Features["vm:NupBinding"];
            IFeatureViewModel nup = data.Features["psk:DocumentNUp"];
            IFeatureViewModel edge = data.Features["psk:DocumentBinding"];
            Assert.Equal(new[] { "1", "Booklet", "2", "4" }, nupBinding.Options.Select(o => o.DisplayName));
            Assert.Equal("lorriria:NUp1", nupBinding.SelectedOption.Name);

            nupBinding.SelectedOption = nupBinding.Options["psk:Booklet"];
            Assert.Equal("psk:Booklet", edge.SelectedOption.Name);
            nupBinding.IsRightBookletSelected = true;
            Assert.Equal("lorriria:JapaneseBooklet", edge.SelectedOption.Name);
            Assert.Equal("lorriria:NUp1", nup.SelectedOption.Name);

            nupBinding.SelectedOption = nupBinding.Options["lorriria:NUp2"];
            Assert.Equal("psk:None", edge.SelectedOption.Name);
            Assert.Equal("lorriria:NUp2", nup.SelectedOption.Name);

            nup.SelectedOption = nup.Options["lorriria:NUp4"];
            Assert.Equal("lorriria:NUp4", nupBinding.SelectedOption.Name);
            Assert.True(nupBinding.IsNupOptionSelected);
        }

        [Fact]
        public void BookletDuplexIsOneSelectorForOneSidedTwoSidedAndBookletThatDrivesDuplexBindingAndCollate()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            var bookletDuplex = (BookletDuplexViewModel)data.Features["vm:BookletDuplex"];
            IFeatureViewModel doubleSides = bookletDuplex.SubFeatures["vm:DoubleSides"];
            IFeatureViewModel duplex = data.Features["psk:JobDuplexAllDocumentsContiguously"];
            IFeatureViewModel edge = data.Features["psk:DocumentBinding"];
            IFeatureViewModel collate = data.Features["psk:DocumentCollate"];
            Assert.Equal(new[] { "One-Sided", "2-Sided", "Booklet" }, bookletDuplex.Options.Select(o => o.DisplayName));

            bookletDuplex.SelectedOption = bookletDuplex.Options["psk:Booklet"];
            Assert.Equal("psk:Booklet", edge.SelectedOption.Name);
            Assert.Equal("psk:TwoSidedShortEdge", duplex.SelectedOption.Name);
            Assert.Equal("psk:Collated", collate.SelectedOption.Name);
            Assert.Equal(new[] { "Left Binding" }, doubleSides.Options.Select(o => o.DisplayName));

            bookletDuplex.SelectedOption = bookletDuplex.Options["vm:DuplexOptionDoubleSided"];
            Assert.Equal("psk:None", edge.SelectedOption.Name);
            Assert.Equal("psk:TwoSidedLongEdge", duplex.SelectedOption.Name);
            doubleSides.SelectedOption = doubleSides.Options["psk:TwoSidedShortEdge"];
            Assert.Equal("psk:TwoSidedShortEdge", duplex.SelectedOption.Name);

            bookletDuplex.SelectedOption = bookletDuplex.Options["psk:OneSided"];
            Assert.Equal("psk:OneSided", duplex.SelectedOption.Name);
            Assert.Equal("psk:Uncollated", collate.SelectedOption.Name);

            duplex.SelectedOption = duplex.Options["psk:TwoSidedLongEdge"];
            Assert.Equal("vm:DuplexOptionDoubleSided", bookletDuplex.SelectedOption.Name);
        }

        [Fact]
        public void PublicPageScalingKeepsFitToPageAndTheTargetSizeInStep()
        {
            IPrintQueueData data = Printer.OpenGeneric().PrintQueueData;
            var scaling = (PageScalingPublicViewModelVer2)data.Features["psk:PageScaling"];
            IFeatureViewModel target = scaling.SubFeatures["lorriria:PageScaling.TargetMediaSize"];
            Assert.IsType<PageScaleMediaSizeViewModelVer2>(target);
            IOptionViewModel fit = scaling.Options["lorriria:FitApplicationImageableSizeToPageImageableSize"];
            Assert.False(fit.IsValid);

            target.SelectedOption = target.Options["psk:ISOA4"];
            Assert.Same(fit, scaling.SelectedOption);
            Assert.True(fit.IsValid);
            Assert.True(scaling.FitToPage);
            Assert.Equal("psk:ISOA4", data.UserTicket.GetFeature("lorriria:PageScaling.TargetMediaSize").GetOption().GetQName());

            scaling.FitToPage = false;
            Assert.Equal("lorriria:PrintOn", scaling.SelectedOption.Name);
            Assert.False(scaling.FitToPage);

            target.SelectedOption = target.Options["lorriria:UsePageMediaSize"];
            Assert.Equal("psk:None", scaling.SelectedOption.Name);
            Assert.False(fit.IsValid);
        }

        [Fact]
        public void CustomZoomPercentSelectsCustomSquareAndOneHundredSelectsNone()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            var zoom = (PageScaleViewModelVer2)data.Features["lorriria:PageScaling5"];

            zoom.PageScalingScaleValue = "150.7";
            Assert.Equal("lorriria:CustomSquare", zoom.SelectedOption.Name);
            Assert.Equal(150, zoom.PageScaleParam.Value);

            Assert.Null(Program.Apply(data, "lorriria:PageScalingScale5=100"));
            Assert.Equal("lorriria:None", zoom.SelectedOption.Name);

            zoom.SelectedOption = zoom.Options["lorriria:CustomSquare"];
            zoom.PageScalingScaleValue = "80";
            zoom.SelectedOption = zoom.Options["lorriria:None"];
            Assert.Equal("100", zoom.PageScalingScaleValue);
            Assert.Equal("lorriria:None", data.UserTicket.GetFeature("lorriria:PageScaling5").GetOption().GetQName());
        }

        [Fact]
        public void AltaviaTargetPaperComputesTheScalePercent()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            var scaling = (PageScaleViewModelALTAVIA)data.Features["psk:PageScaling"];
            IFeatureViewModel target = scaling.SubFeatures["lorriria:PageScaling.TargetMediaSize"];
            IParameterViewModel scale = data.Parameters["psk:PageScalingScale"];
            Assert.Equal("psk:TopLeft", data.UserTicket.GetFeature("psk:PageScaling").GetFeature("psk:ScaleOffsetAlignment").GetOption().GetQName());

            target.SelectedOption = target.Options["psk:ISOA5"];
            Assert.Equal("lorriria:FitApplicationImageableSizeToPageImageableSize", scaling.SelectedOption.Name);
            Assert.Equal("69", scale.Value);
            Assert.True(scaling.IsAutoSelected);

            scaling.IsAutoSelected = false;
            Assert.Equal("psk:CustomSquare", scaling.SelectedOption.Name);

            target.SelectedOption = target.Options["lorriria:UsePageMediaSize"];
            scaling.IsAutoSelected = true;
            Assert.Equal("psk:None", scaling.SelectedOption.Name);
            Assert.Equal("100", scale.Value);
        }

        [Fact]
        public void PosterBacksUpOverlapAlignmentBorderAndTargetSizeAndCancelRestoresThem()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            var poster = (PosterViewModel)data.Features["psk:PagePoster"];
            IFeatureViewModel border = poster.SubFeatures["lorriria:AlignmentBorder"];
            IFeatureViewModel target = poster.SubFeatures["lorriria:TargetMediaSize"];
            IParameterViewModel overlap = data.Parameters["lorriria:PagePosterOverlap"];
            IParameterViewModel borderWidth = data.Parameters["lorriria:PagePosterAlignmentBorderWidth"];
            Assert.False(poster.IsBorderAlignmentEnabled);
            Assert.False(borderWidth.IsValid);

            poster.SelectedOption = poster.Options["lorriria:Poster2x2"];
            Assert.True(poster.IsBorderAlignmentEnabled);
            poster.CreateBackUp();
            overlap.Value = 5000;
            borderWidth.Value = 500;
            target.SelectedOption = target.Options["psk:ISOA4"];
            border.Options["lorriria:On"].IsSelectedToggle = true;
            Assert.True(borderWidth.IsValid);
            bool closed = false;
            poster.CloseWindowAction = () => closed = true;

            poster.CancelBorderAlignmentCommand.Execute(null);

            Assert.True(closed);
            Assert.Equal("0", overlap.Value);
            Assert.Equal("254", borderWidth.Value);
            Assert.Equal("lorriria:UsePageMediaSize", target.SelectedOption.Name);
            Assert.Equal("lorriria:Off", border.SelectedOption.Name);
            Assert.False(borderWidth.IsValid);
            Assert.Equal("lorriria:Poster2x2", data.UserTicket.GetFeature("psk:PagePoster").GetOption().GetQName());
        }

        [Fact]
        public void PaperSubFeaturesFollowTheGlobalPaperUnlessChosenAndTheSizeResetsWhileDisabled()
        {
            Printer.NewState();
            var args = Printer.OpenArgs();
            ConsoleContext context = Program.Open(args);
            Program.Apply(context.PrintQueueData, "psk:PageMediaType=lorriria:recycled");
            Program.Apply(context.PrintQueueData, "psk:JobInputBin=lorriria:Tray2");
            context.PrintQueueData.UserTicket.GetFeature("lorriria:DocumentInterleaves").Elements().Where(e => e.Name.LocalName == "Feature").Remove();
            Program.Commit(context, args);
            IPrintQueueData data = Printer.Open(keepState: true).PrintQueueData;

            var interleaves = (PaperViewModel)data.Features["lorriria:DocumentInterleaves"];
            Assert.Equal("lorriria:recycled", ((SubMediaTypeViewModel)interleaves.SubFeatures["lorriria:MediaType"]).SelectedOption.Name);
            Assert.Equal("lorriria:Tray2", ((SubInputBinViewModel)interleaves.SubFeatures["lorriria:InputBin"]).SelectedOption.Name);

            var size = (SubMediaSizeViewModel)data.Features["lorriria:DocumentMediaException1"].SubFeatures["lorriria:MediaSize"];
            size.SelectedOption = size.Options["psk:ISOA4"];
            size.IsValid = false;
            Assert.Equal("lorriria:UsePageMediaSize", size.SelectedOption.Name);
            size.IsValid = true;
            Assert.Equal("psk:ISOA4", size.SelectedOption.Name);
            Assert.Equal("psk:ISOA4", data.UserTicket.GetFeature("lorriria:DocumentMediaException1").GetFeature("lorriria:MediaSize").GetOption().GetQName());
        }

        [Theory]
        [InlineData("en-US", "psk:NorthAmericaLetter")]
        [InlineData("fr-FR", "psk:ISOA4")]
        public void DefaultPaperIsLetterForEnUsAndA4Otherwise(string culture, string paper)
        {
            CultureInfo before = CultureInfo.CurrentUICulture;
            CultureInfo.CurrentUICulture = new CultureInfo(culture);
            try
            {
                Assert.Equal(paper, Printer.Open().PrintQueueData.Features["psk:PageMediaSize"].DefaultOption.Name);
            }
            finally
            {
                CultureInfo.CurrentUICulture = before;
            }
        }

        [Fact]
        public void CoversAndInterleavesEnableTheirPaperOnlyWhenChosenAndInsertsWriteTheirPageList()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            var cover = (CoverViewModel)data.Features["lorriria:DocumentCoverFront"];
            var coverType = (SubMediaTypeViewModel)cover.SubFeatures["lorriria:MediaType"];
            var interleaves = (InterleavesViewModel)data.Features["lorriria:DocumentInterleaves"];
            var interleaveBin = (SubInputBinViewModel)interleaves.SubFeatures["lorriria:InputBin"];
            Assert.False(coverType.IsEnabled);
            Assert.False(cover.SubFeatures["lorriria:InputBin"].IsValid);
            Assert.False(interleaveBin.IsEnabled);

            cover.SelectedOption = cover.Options["lorriria:BlankCover"];
            interleaves.SelectedOption = interleaves.Options["lorriria:BlankInterleaves"];
            Assert.True(coverType.IsEnabled);
            Assert.True(interleaveBin.IsEnabled);

            var inserts = (InsertsViewModel)data.Features["vm:DocumentInsertPages"];
            IParameterViewModel blankPages = data.Parameters["lorriria:DocumentExceptionPages1"];
            Assert.False(blankPages.IsValid);
            inserts.SelectedOption = inserts.Options["lorriria:BlankBefore"];
            inserts.Pages = "1,3,5";
            Assert.Equal("lorriria:BeforeExceptionPages", data.Features["lorriria:DocumentBlankSheetException1"].SelectedOption.Name);
            Assert.Equal("lorriria:BlankBefore", data.Features["lorriria:DocumentInsertPages"].SelectedOption.Name);
            Assert.Equal("1,3,5", blankPages.Value);
            Assert.True(blankPages.IsValid);

            data.Features["lorriria:DocumentInsertPages"].SelectedOption = data.Features["lorriria:DocumentInsertPages"].Options["lorriria:MediaChange"];
            Assert.Same(data.Parameters["lorriria:DocumentExceptionPages2"], inserts.ExceptionParameter);
            Assert.Equal("lorriria:None", data.Features["lorriria:DocumentBlankSheetException1"].SelectedOption.Name);

            inserts.SelectedOption = inserts.Options["lorriria:NoInsertPages"];
            Assert.Equal("", blankPages.Value);
            Assert.False(blankPages.IsValid);
        }

        [Fact]
        public void AnInsertPageListThatIsNotNumbersIsRefusedAndTheListKept()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            var inserts = (InsertsViewModel)data.Features["vm:DocumentInsertPages"];
            inserts.SelectedOption = inserts.Options["lorriria:BlankAfter"];
            inserts.Pages = "2,4,";
            var changed = new System.Collections.Generic.List<string>();
            inserts.PropertyChanged += (o, e) => changed.Add(e.PropertyName);

            inserts.Pages = "1,,x";
            inserts.Pages = new string('1', 65);

            Assert.Equal("2,4,", inserts.Pages);
            Assert.Equal(new[] { "Pages", "Pages" }, changed);
            Assert.Equal("2,4,", data.UserTicket.GetParameterInit("lorriria:DocumentExceptionPages1").GetValueString());
        }

        [Fact]
        public void OverlaysListTheHandedInStoreGenerateANameDeleteAndCancelToTheBackup()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            var overlay = (OverlayFeatureViewModel)data.Features["lorriria:DocumentOverlay"];
            var store = new OverlayStore();
            overlay.Storage = store;
            var list = (OverlaySubFeatureViewModel)overlay.SubFeatures["lorriria:Overlay"];
            Assert.Equal(new[] { "lorriria:None", "lorriria:Include", "lorriria:Create" }, overlay.Options.Select(o => o.Name));
            Assert.Equal(new[] { "Logo", "Form" }, list.Options.Select(o => o.DisplayName));

            overlay.SelectedOption = overlay.Options["lorriria:Include"];
            var logo = (OverlaySubOptionViewModel)list.SelectedOption;
            Assert.Equal("Logo", logo.DisplayName);
            Assert.Equal(new[] { "A4", "Landscape", "Color" }, new[] { logo.MediaSizeDisplay, logo.OrientationDisplay, logo.ColorDisplay });
            Assert.Equal(@"C:\Overlays\logo.ovl", data.UserTicket.GetFeature("lorriria:DocumentOverlay").GetFeature("lorriria:Overlay").GetOption().GetScoredProperty("ns0000:File").GetValueString());

            overlay.CreateBackUp();
            overlay.DeleteCommand.Execute(null);
            Assert.Equal("Form", list.SelectedOption.DisplayName);
            overlay.DeleteCommand.Execute(null);
            Assert.Equal(new[] { "lorriria:None", "lorriria:Create" }, overlay.Options.Select(o => o.Name));
            Assert.Equal("lorriria:None", overlay.SelectedOption.Name);
            overlay.SelectedOption = overlay.Options["lorriria:Create"];
            overlay.CustomOverlayName = "Letterhead";
            Assert.Equal(",,1,1,600,0,Letterhead", data.Parameters["lorriria:DocumentOverlayName"].Value);

            overlay.CancelOverlayCommand.Execute(null);
            Assert.True(overlay.Options["lorriria:Include"].IsSelected);
            Assert.Equal(new[] { true, false }, list.Options.Select(o => o.IsSelected));
            Assert.True(overlay.Commit(true));
            Assert.Equal(new[] { "logo.ovl", "form.ovl" }, store.Stored.Select(o => o.FileName));
        }

        private class OverlayStore : IOverlayStore
        {
            public IEnumerable<IStoredOverlay> Stored;
            public string OverlayPath { get { return @"C:\Overlays"; } }
            public IEnumerable<IStoredOverlay> Overlays { get; private set; }
            public void Load()
            {
                Overlays = new[]
                {
                    new StoredOverlay { FileName = "logo.ovl", Description = "Logo", PaperSize = "9", Orientation = "0", Color = "1" },
                    new StoredOverlay { FileName = "form.ovl", Description = "Form", PaperSize = "1", Orientation = "1", Color = "0" },
                };
            }
            public void Store(IEnumerable<IStoredOverlay> overlays) { Stored = overlays.ToList(); }
        }
    }
}
