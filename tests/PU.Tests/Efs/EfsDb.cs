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

namespace PU.Tests.Efs
{
    /// <summary>A fresh working database (the program's own "new database") with one insurer and one employee.</summary>
    internal static class EfsDb
    {
        public static string Dir;

        public static void Create()
        {
            TestApp.ProgramStyles();
            Dir = Path.Combine(Path.GetTempPath(), "pu-efs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("PU_DATA_DIR", Dir);
            string path = Path.Combine(Dir, "pu6.db3");
            Assert.Equal("", MethodsNonStatic.createNewDB(path));
            Options.DBActual = new DBEntry { name = "test", path = path, actual = true };
            Transport.ID = 0;
            IsMainWindow.isMainWindow = true;
            using var db = new pu6Entities();
            var ins = new Insurer { Name = "ООО Ромашка", NameShort = "ООО Ромашка", RegNum = "087-001-234567", INN = "7701234567", KPP = "770101001", TypePayer = 0, OrgTypeID = db.DictionaryOrgType.Select(x => (long?)x.ID).FirstOrDefault() };
            db.Insurer.Add(ins);
            db.SaveChanges();
            Options.InsID = ins.ID;
            if (!db.DictionaryStatusZL.Any()) db.DictionaryStatusZL.Add(new DictionaryStatusZL { Code = "1", Name = "Гражданин РФ" });
            if (!db.Countries.Any()) db.Countries.Add(new Countries { Code = "643", Name = "РОССИЯ" });
            db.SaveChanges();
            db.Staff.Add(new Staff { InsurerID = ins.ID, LastName = "Иванов", FirstName = "Иван", MiddleName = "Иванович", InsuranceNumber = "112233445", ControlNumber = 95, TabelNumber = 101, DateBirth = new DateTime(1980, 5, 1), Sex = 0, DictionaryStatusZLID = db.DictionaryStatusZL.Select(x => (long?)x.ID).FirstOrDefault(), CountriesID = db.Countries.Select(x => (long?)x.ID).FirstOrDefault() });
            db.SaveChanges();
        }

        public static void Run(ICommand command)
        {
            command.Execute(null);
            Dispatcher.UIThread.RunJobs();
        }

        /// <summary>Runs the UI jobs until the condition holds (an export runs on in the background), at most the given seconds.</summary>
        public static bool WaitFor(Func<bool> done, int seconds = 20)
        {
            for (int i = 0; i < seconds * 10 && !done(); i++)
            {
                Dispatcher.UIThread.RunJobs();
                System.Threading.Thread.Sleep(100);
            }
            return done();
        }

        /// <summary>The text of a PDF, page by page.</summary>
        public static string PdfText(string path)
        {
            using var doc = UglyToad.PdfPig.PdfDocument.Open(path);
            return string.Join("\n", doc.GetPages().Select(p => p.Text));
        }

        /// <summary>Lays the window out and returns how many rows the named grid shows.</summary>
        public static int RowsShown(Window w, string grid)
        {
            w.UpdateLayout();
            return w.FindControl<DataGrid>(grid).GetVisualDescendants().OfType<DataGridRow>().Count();
        }

        /// <summary>Clicks the tick box of the first row of the named grid, as the user does.</summary>
        public static void Tick(Window owner, string grid)
        {
            RowsShown(owner, grid);
            var cell = owner.FindControl<DataGrid>(grid).GetVisualDescendants().OfType<DataGridCell>().First(x => x.Content is CheckBox);
            var p = cell.TranslatePoint(new Point(cell.Bounds.Width / 2, cell.Bounds.Height / 2), owner).Value;
            owner.MouseDown(p, MouseButton.Left);
            owner.MouseUp(p, MouseButton.Left);
            Dispatcher.UIThread.RunJobs();
        }

        /// <summary>Ticks the first row of the grid and writes the pack's EFS-1 file, as «Запись в XML» does.</summary>
        public static System.Xml.Linq.XDocument WriteXml(PU.Views.FormsEFS.EFS_List list, string grid)
        {
            Tick(list, grid);
            Run(list.vm.CreateXML);
            var xml = (PU.ViewModels.EFS_CreateXmlViewModel)Dialog<PU.Views.FormsEFS.EFS_CreateXml>(list).DataContext;
            xml.pathBrowser = Dir;
            Run(xml.CreateXML);
            return System.Xml.Linq.XDocument.Load(Directory.GetFiles(Dir, "*_ЕФС-1_*.XML").Single());
        }

        /// <summary>The dialog the last command opened over the owner.</summary>
        public static T Dialog<T>(Window owner) where T : Window
        {
            Dispatcher.UIThread.RunJobs();
            return owner.OwnedWindows.OfType<T>().Last();
        }
    }
}
