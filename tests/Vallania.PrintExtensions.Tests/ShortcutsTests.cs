using System;
using System.IO;
using System.Linq;
using System.Text;
using Vallania.ALTAVIA;
using Vallania.Example;
using Vallania.PrintConfig.Types;
using Xunit;

namespace Vallania.Tests
{
    /// <summary>
    /// J6 through the Shortcuts that Context.Initialize builds on the stand-in ALTAVIA printer:
    /// the list, add, select, delete and reset, dependencies on installed options, the Easy Set.
    /// </summary>
    public class ShortcutsTests
    {
        private static string Bin(IPrintQueueData data)
        {
            return data.Features["psk:JobInputBin"].SelectedOption.Name;
        }

        /// <summary>Writes a "Shortcuts" stream into the user bag, as a stored list of shortcuts.</summary>
        private static void WriteUserShortcuts(IPrintQueueData data, string shortcuts)
        {
            using (Stream stream = data.UserPropertyBag.GetWriteStream("Shortcuts"))
            {
                byte[] bytes = Encoding.UTF8.GetBytes("<Shortcuts>" + shortcuts + "</Shortcuts>");
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        [Fact]
        public void TheListHoldsModifiedDefaultFactoryDefaultThenTheStoredShortcuts()
        {
            Shortcuts shortcuts = Printer.Open().PrintQueueData.Shortcuts;

            Assert.IsType<ShortcutsALTAVIA>(shortcuts);
            Assert.Equal(new[] { "Custom Settings", "Defaults", "Factory Defaults", "Tray 3" }, shortcuts.List.Select(s => s.DisplayName));
            Assert.Same(shortcuts.ModifiedShortcut, shortcuts.List[0]);
            Assert.Same(shortcuts.DefaultShortcut, shortcuts.Selected);
            Assert.Equal(StoredShortcut.FactoryDefaultID, shortcuts.FactoryDefaultShortcut.Id);
            IShortcut tray = shortcuts.List["Tray 3"];
            Assert.True(tray.IsValid);
            Assert.False(tray.IsMutable);
            Assert.Equal(PropertyBagType.Driver, tray.Source);
            Assert.Null(tray.HelpText);

            // The factory default was stored in the user bag: reopened, it comes from there.
            Shortcuts reopened = Printer.Open(keepState: true).PrintQueueData.Shortcuts;
            Assert.Equal(PropertyBagType.User, reopened.List[2].Source);
            Assert.Equal("Factory Defaults", reopened.List[2].DisplayName);
            Assert.Equal(shortcuts.List.Select(s => s.DisplayName), Printer.OpenGeneric().PrintQueueData.Shortcuts.List.Select(s => s.DisplayName));
        }

        [Fact]
        public void AShortcutWhoseDependencyFailsIsNotValidAndItsHelpSaysWhy()
        {
            Printer.Open().PrintQueueData.QueuePropertyBag.SetString("Config:Tray3", "NotInstalled");

            IShortcut tray = Printer.Open(keepState: true).PrintQueueData.Shortcuts.List["Tray 3"];

            Assert.False(tray.IsValid);
            Assert.Equal("This shortcut needs settings that the printer does not have: Tray3.IsEqualTo.Installed", tray.HelpText);
        }

        [Fact]
        public void EachComparatorIsCheckedAgainstTheQueueConfigAndAMissingConfigFails()
        {
            WriteUserShortcuts(Printer.Open().PrintQueueData,
                "<Shortcut id='" + Guid.NewGuid() + "' name='NotEqual' key='a'><Dependencies><Dependency comparator='NotEqualTo' name='Tray3' value='Installed'/></Dependencies></Shortcut>" +
                "<Shortcut id='" + Guid.NewGuid() + "' name='Regex' key='b'><Dependencies><Dependency comparator='IsRegexMatch' name='Tray3' value='^Inst'/></Dependencies></Shortcut>" +
                "<Shortcut id='" + Guid.NewGuid() + "' name='NotRegex' key='c'><Dependencies><Dependency comparator='NotRegexMatch' name='DuplexUnit' value='^Installed$'/></Dependencies></Shortcut>" +
                "<Shortcut id='" + Guid.NewGuid() + "' name='Both' key='d'><Dependencies><Dependency comparator='IsEqualTo' name='Tray3' value='Installed'/><Dependency comparator='IsEqualTo' name='Stapler' value='Installed'/></Dependencies></Shortcut>" +
                "<Shortcut id='" + Guid.NewGuid() + "' name='None' key='e'><Dependencies/></Shortcut>");

            var list = Printer.Open(keepState: true).PrintQueueData.Shortcuts.List;

            Assert.False(list["NotEqual"].IsValid);
            Assert.True(list["Regex"].IsValid);
            Assert.True(list["NotRegex"].IsValid);
            Assert.False(list["Both"].IsValid);
            Assert.EndsWith(": Stapler.IsEqualTo.Installed", list["Both"].HelpText);
            Assert.True(list["None"].IsValid);   // no dependency, nothing to fail
            Assert.True(list["Tray 3"].IsValid);
        }

        [Fact]
        public void AddedShortcutKeepsTheCurrentTicketInTheUserBagAfterReopening()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            Program.Apply(data, "psk:PageOrientation=psk:Landscape");

            data.Shortcuts.Add("Landscape", true);

            Assert.Equal("Landscape", data.Shortcuts.Selected.DisplayName);
            Assert.True(data.Shortcuts.Selected.IsMutable);
            IPrintQueueData reopened = Printer.Open(keepState: true).PrintQueueData;
            Assert.Equal("psk:Portrait", reopened.Features["psk:PageOrientation"].SelectedOption.Name);
            reopened.Shortcuts.Selected = reopened.Shortcuts.List["Landscape"];
            Assert.Equal("psk:Landscape", reopened.Features["psk:PageOrientation"].SelectedOption.Name);
            Assert.Equal(PropertyBagType.User, reopened.Shortcuts.Selected.Source);
        }

        [Fact]
        public void AddRefusesTooLongNamesReadOnlyNamesAndMoreThanTheMaximum()
        {
            Shortcuts shortcuts = Printer.Open().PrintQueueData.Shortcuts;

            Assert.Throws<InvalidDataException>(() => shortcuts.Add(new string('x', shortcuts.MaxShortcutNameLength + 1)));
            Assert.Throws<InvalidOperationException>(() => shortcuts.Add("Tray 3"));
            shortcuts.Add("Same");
            shortcuts.Add("Same");
            Assert.Single(shortcuts.List, s => s.DisplayName == "Same");
            while (!shortcuts.IsMaxxed)
            {
                shortcuts.Add("S" + shortcuts.List.Count);
            }
            Assert.Equal(shortcuts.MaxShortcutCount + 3, shortcuts.List.Count);
            Assert.Throws<InvalidOperationException>(() => shortcuts.Add("One more"));
        }

        [Fact]
        public void SelectingAShortcutAppliesItsTicketAndAChangeAfterwardsSwitchesToModified()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            Shortcuts shortcuts = data.Shortcuts;

            shortcuts.Selected = shortcuts.List["Tray 3"];
            Assert.Equal("lorriria:Tray3", Bin(data));
            Assert.Equal("2", data.Parameters["psk:JobCopiesAllDocuments"].Value.ToString());
            Assert.False(shortcuts.TicketChanged);

            Program.Apply(data, "psk:PageOrientation=psk:Landscape");
            Assert.Same(shortcuts.ModifiedShortcut, shortcuts.Selected);
            Assert.True(shortcuts.TicketChanged);

            // Leaving Modified keeps its settings; selecting it again brings them back.
            shortcuts.Selected = shortcuts.DefaultShortcut;
            Assert.Equal("psk:Portrait", data.Features["psk:PageOrientation"].SelectedOption.Name);
            Assert.NotEqual("lorriria:Tray3", Bin(data));
            shortcuts.Selected = shortcuts.ModifiedShortcut;
            Assert.Equal("psk:Landscape", data.Features["psk:PageOrientation"].SelectedOption.Name);
            Assert.Equal("lorriria:Tray3", Bin(data));
        }

        [Fact]
        public void DeleteRemovesTheSelectedShortcutAndResetReappliesOne()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            Shortcuts shortcuts = data.Shortcuts;
            Program.Apply(data, "psk:PageOrientation=psk:Landscape");
            shortcuts.Add("Mine", true);
            IShortcut mine = shortcuts.Selected;
            Program.Apply(data, "psk:PageOrientation=psk:Portrait");
            Assert.Same(shortcuts.ModifiedShortcut, shortcuts.Selected);

            shortcuts.ShortcutResetCommand.Execute(mine);
            Assert.Same(mine, shortcuts.Selected);
            Assert.Equal("psk:Landscape", data.Features["psk:PageOrientation"].SelectedOption.Name);

            shortcuts.ShortcutDeleteCommand.Execute(null);
            Assert.Same(shortcuts.DefaultShortcut, shortcuts.Selected);
            Assert.Equal("psk:Portrait", data.Features["psk:PageOrientation"].SelectedOption.Name);
            Assert.Null(shortcuts.List["Mine"]);
            Assert.Null(Printer.Open(keepState: true).PrintQueueData.Shortcuts.List["Mine"]);

            shortcuts.Selected = shortcuts.List["Tray 3"];
            Assert.Throws<InvalidOperationException>(() => shortcuts.ShortcutDeleteCommand.Execute(null));
        }

        [Fact]
        public void EasySetFollowsTheSelectionTheNameAndTheMaximum()
        {
            IPrintQueueData data = Printer.Open().PrintQueueData;
            var easy = (ShortcutsALTAVIA)data.Shortcuts;

            Assert.DoesNotContain(easy.DefaultShortcut, easy.EasySets);
            Assert.Equal(easy.List.Count - 1, easy.EasySets.Count);
            Assert.Same(easy.ModifiedShortcut, easy.Selected);
            Assert.Equal("Custom Settings", easy.EasySetName);
            Assert.True(easy.CanStoreCurrentState);
            Assert.False(easy.IsSaveRenameEnabled);
            Assert.False(easy.IsCancelEnabled);

            easy.EasySetName = "Mine";
            Assert.True(easy.IsSaveRenameEnabled);
            Assert.Equal("Save", easy.SaveRenameText);
            easy.Add(easy.EasySetName, true);
            Assert.Equal("Mine", easy.EasySetName);
            Assert.False(easy.CanStoreCurrentState);
            Assert.True(easy.IsCancelEnabled);

            easy.EasySetName = "Yours";
            Assert.True(easy.CanStoreCurrentState);
            Assert.True(easy.IsSaveRenameEnabled);
            Assert.Equal("Rename", easy.SaveRenameText);
            easy.Selected = easy.List["Tray 3"];
            Assert.Equal("Tray 3", easy.EasySetName);
            Assert.False(easy.IsCancelEnabled);
            easy.EasySetName = "Other";
            Assert.False(easy.IsSaveRenameEnabled);

            // With the list full, a new easy set can no longer be saved.
            easy.Selected = easy.ModifiedShortcut;
            for (int i = easy.List.Count; i < easy.MaxShortcutCount + 3; i++)
            {
                easy.Add("F" + i);
            }
            easy.EasySetName = "Weekly";
            Assert.False(easy.IsSaveRenameEnabled);

            // A stored list longer than the maximum is full too, before anything reads EasySets;
            // the selected one can still be renamed.
            WriteUserShortcuts(data, string.Concat(Enumerable.Range(0, 30).Select(i => "<Shortcut id='" + Guid.NewGuid() + "' name='S" + i + "' key='FactoryDefault'/>")));
            easy = (ShortcutsALTAVIA)Printer.Open(keepState: true).PrintQueueData.Shortcuts;
            easy.Selected = easy.ModifiedShortcut;
            easy.EasySetName = "New";
            Assert.False(easy.IsSaveRenameEnabled);
            Assert.Equal(33, easy.EasySets.Count);
            easy.Selected = easy.List["S0"];
            easy.EasySetName = "Renamed";
            Assert.True(easy.IsSaveRenameEnabled);
        }
    }
}
