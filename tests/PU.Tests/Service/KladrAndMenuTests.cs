/*
 * Checks the KLADR import and the main menu. The first test writes a small dBase table into the
 * folder of a settings-only install and passes that folder's file list to the KLADR view model
 * through its private field. It then runs PreImport and Sync_Click and reads the address base
 * back. The second test shows the main window and invokes every menu entry that carries a string
 * parameter. It collects every failure before asserting, so one run reports all broken entries.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Avalonia.Controls;
using Avalonia.Headless.XUnit;
using Avalonia.LogicalTree;
using PU.Models;
using PU.ViewModels;
using PU.Views;
using Xunit;

namespace PU.Tests.Service
{
    [Collection("Service windows")]
    public class KladrAndMenuTests
    {
        /// <summary>A dBase III table of character fields in CP866, as the KLADR files come.</summary>
        private static void WriteDbf(string path, string[] fields, int width, params string[][] rows)
        {
            // Code page 866 isn't built into .NET Core; the provider must be registered before
            // GetEncoding can return it.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            var enc = Encoding.GetEncoding(866);
            using var w = new BinaryWriter(File.Create(path));
            w.Write((byte)3); w.Write(new byte[] { 124, 1, 1 });
            w.Write(rows.Length);
            // Header length is the 32-byte file header, plus 32 bytes per field descriptor, plus
            // one terminator byte: four fields give 161.
            w.Write((short)(32 + 32 * fields.Length + 1));
            // Record length is the one-byte deletion flag plus the fields: four fields of width 20
            // give 81.
            w.Write((short)(1 + width * fields.Length));
            // The reserved bytes complete the 32-byte header: 1+3+4+2+2+20.
            w.Write(new byte[20]);
            foreach (var f in fields)
            {
                var name = new byte[11];
                Encoding.ASCII.GetBytes(f).CopyTo(name, 0);
                // Each descriptor is 32 bytes: 11 for the zero-padded name, type C, a 4-byte zero,
                // the length, zero decimals and 14 reserved bytes.
                w.Write(name); w.Write((byte)'C'); w.Write(0); w.Write((byte)width); w.Write((byte)0); w.Write(new byte[14]);
            }
            w.Write((byte)0x0D);
            foreach (var r in rows)
            {
                // A space in the flag byte marks the record as not deleted.
                w.Write((byte)' ');
                // Values are padded to the field width; CP866 uses one byte per character, so the
                // byte count equals the width.
                foreach (var v in r) w.Write(enc.GetBytes(v.PadRight(width)));
            }
            w.Write((byte)0x1A);
        }

        // A8: the KLADR tables found in the chosen folder are loaded into the address base.
        [AvaloniaFact]
        public void Kladr_LoadsDbfTables()
        {
            ServiceEnv.NewInstall(withDatabase: false);
            string folder = Path.Combine(ServiceEnv.Dir, "kladr");
            Directory.CreateDirectory(folder);
            WriteDbf(Path.Combine(folder, "SOCRBASE.DBF"), new[] { "LEVEL", "SCNAME", "SOCRNAME", "KOD_T_ST" }, 20,
                new[] { "1", "г", "Город", "103" }, new[] { "3", "д", "Деревня", "303" });
            var vm = new KLADRFrmViewModel(ServiceEnv.Owner());
            vm.PATH = folder;
            // GetField returns null if the private field is renamed, and SetValue then throws,
            // which fails the test.
            typeof(KLADRFrmViewModel).GetField("fileList", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .SetValue(vm, Directory.GetFiles(folder, "*.DBF").ToList());
            vm.PreImport();
            var task = vm.Sync_Click();
            ServiceEnv.Until(() => task.IsCompleted);
            Assert.Null(task.Exception);
            using var db = new pukladr();
            // Ordering by LEVEL puts the level 1 row first.
            Assert.Equal(new[] { "Город", "Деревня" }, db.SOCRBASE.OrderBy(x => x.LEVEL).Select(x => x.SOCRNAME).ToArray());
        }

        // The main menu: every entry opens its window over the main window.
        [AvaloniaFact]
        public void MainMenu_EveryEntryOpensAWindow()
        {
            ServiceEnv.NewInstall();
            var main = new MainWindow();
            main.Show();
            var vm = (MainWindowViewModel)main.DataContext;
            // Only items with a string CommandParameter open windows; submenu headers without one
            // are skipped.
            var entries = main.GetLogicalDescendants().OfType<MenuItem>().Where(x => x.CommandParameter is string).ToList();
            // The count is fixed, so an added or lost entry fails the test.
            Assert.Equal(76, entries.Count);
            var failed = new System.Collections.Generic.List<string>();
            foreach (var entry in entries)
            {
                var before = main.OwnedWindows.ToList();
                try { vm.Open_Click((string)entry.CommandParameter); }
                catch (Exception ex) { failed.Add(entry.CommandParameter + ": " + ex.Message); }
                var opened = main.OwnedWindows.Except(before).ToList();
                // Each entry must add exactly one owned window; no second message is added when
                // the entry already failed with an exception.
                if (opened.Count != 1 && failed.LastOrDefault()?.StartsWith((string)entry.CommandParameter + ":") != true)
                    failed.Add(entry.CommandParameter + ": no window");
                // Closing these windows keeps the next entry's before/after difference limited to
                // its own window.
                foreach (var w in opened) w.Close();
            }
            Assert.Empty(failed);
        }
    }
}
