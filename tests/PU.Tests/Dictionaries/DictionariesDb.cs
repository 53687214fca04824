using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Headless;
using Avalonia.Input;
using Avalonia.Threading;
using Avalonia.VisualTree;
using PU.Classes;
using PU.Models;
using Xunit;

namespace PU.Tests.Dictionaries
{
    /// <summary>
    /// A fresh working database (the program's own "new database") and settings folder per test.
    /// </summary>
    internal static class DictionariesDb
    {
        public static string Create()
        {
            TestApp.ProgramStyles();
            string dir = Path.Combine(Path.GetTempPath(), "pu-dictionaries-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Environment.SetEnvironmentVariable("PU_DATA_DIR", dir);
            string path = Path.Combine(dir, "pu6.db3");
            Assert.Equal("", MethodsNonStatic.createNewDB(path));
            Options.DBActual = new DBEntry { name = "test", path = path, actual = true };
            Options.InsID = 0;
            Transport.ID = 0;
            IsMainWindow.isMainWindow = true;
            return path;
        }

        public static long AddInsurer(string name)
        {
            using var db = new pu6Entities();
            var ins = new Insurer { Name = name, NameShort = name, RegNum = "0870012345", INN = "7701234567", TypePayer = 0 };
            db.Insurer.Add(ins);
            db.SaveChanges();
            return ins.ID;
        }

        public static void Run(ICommand command)
        {
            command.Execute(null);
            Dispatcher.UIThread.RunJobs();
        }

        /// <summary>
        /// Clicks the tick box of the grid row that shows the item, as the user does: the first click
        /// makes a cell that is not yet current the current one, the next ticks it.
        /// </summary>
        public static void Tick(Window w, string grid, object item)
        {
            w.UpdateLayout();
            var row = w.FindControl<DataGrid>(grid).GetVisualDescendants().OfType<DataGridRow>().First(x => x.IsVisible && x.DataContext == item);
            var cell = row.GetVisualDescendants().OfType<DataGridCell>().First(x => x.Content is CheckBox);
            var p = cell.TranslatePoint(new Point(cell.Bounds.Width / 2, cell.Bounds.Height / 2), w).Value;
            for (int i = 0; i < 2 && ((CheckBox)cell.Content).IsChecked != true; i++)
            {
                w.MouseDown(p, MouseButton.Left);
                w.MouseUp(p, MouseButton.Left);
                Dispatcher.UIThread.RunJobs();
            }
        }

        /// <summary>The dialog the last command opened over the owner.</summary>
        public static T Dialog<T>(Window owner) where T : Window
        {
            Dispatcher.UIThread.RunJobs();
            return owner.OwnedWindows.OfType<T>().Last();
        }
    }
}
