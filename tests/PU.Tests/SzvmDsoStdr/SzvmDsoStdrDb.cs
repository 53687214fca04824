using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Avalonia.Controls;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.Views;
using Xunit;

namespace PU.Tests.SzvmDsoStdr
{
    /// <summary>
    /// A fresh working database (the program's own "new database") and settings folder per test,
    /// with one insurer chosen and two employees; the main window's menu opens the forms.
    /// </summary>
    internal static class SzvmDsoStdrDb
    {
        public static string Dir;

        public static long Create()
        {
            Dir = Path.Combine(Path.GetTempPath(), "pu-szvm-dso-stdr-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("PU_DATA_DIR", Dir);
            string path = Path.Combine(Dir, "pu6.db3");
            Assert.Equal("", MethodsNonStatic.createNewDB(path));
            Options.DBActual = new DBEntry { name = "test", path = path, actual = true };
            Transport.ID = 0;
            IsMainWindow.isMainWindow = false;
            using var db = new pu6Entities();
            var ins = new Insurer { Name = "ООО Ромашка", NameShort = "ООО Ромашка", RegNum = "087001234567", INN = "7701234567", KPP = "770101001", TypePayer = 0, BossFIO = "Петров Петр Петрович", BossDolgn = "Директор" };
            db.Insurer.Add(ins);
            db.SaveChanges();
            Options.InsID = ins.ID;
            AddStaff("Иванов", "Иван", "112-233-445");
            AddStaff("Сидорова", "Анна", "112-233-446");
            return ins.ID;
        }

        public static Staff AddStaff(string last, string first, string num)
        {
            using var db = new pu6Entities();
            var st = new Staff { InsurerID = Options.InsID, LastName = last, FirstName = first, MiddleName = "Иванович", InsuranceNumber = num.Replace("-", ""), ControlNumber = byte.Parse(Utils.GetControlSumSSN(num)), Sex = 0, DateBirth = new DateTime(1965, 5, 4), Dismissed = 0 };
            db.Staff.Add(st);
            db.SaveChanges();
            return st;
        }

        /// <summary>The main window's menu item with this CommandParameter, and the window it opened.</summary>
        public static T Menu<T>(string name, out Window main) where T : Window
        {
            main = new Window();
            main.Show();
            new MainWindowViewModel(main).Open_Click(name);
            return Dialog<T>(main);
        }

        public static void Run(ICommand command)
        {
            command.Execute(null);
            Dispatcher.UIThread.RunJobs();
        }

        /// <summary>Runs the UI jobs until the condition holds (the print view models export asynchronously).</summary>
        public static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 200 && !done(); i++)
            {
                Dispatcher.UIThread.RunJobs();
                System.Threading.Thread.Sleep(50);
            }
            Assert.True(done());
        }

        /// <summary>The text of every page of a PDF file.</summary>
        public static string PdfText(string path)
        {
            using var doc = UglyToad.PdfPig.PdfDocument.Open(path);
            return string.Join("\n", doc.GetPages().Select(p => p.Text));
        }

        /// <summary>The dialog the last command opened over the owner.</summary>
        public static T Dialog<T>(Window owner) where T : Window
        {
            Dispatcher.UIThread.RunJobs();
            return owner.OwnedWindows.OfType<T>().Last();
        }

        /// <summary>Picks the employee with this last name in the staff dictionary the last command opened.</summary>
        public static void PickStaff(Window owner, string lastName)
        {
            var frm = Dialog<StaffFrm>(owner);
            frm.vm.SelectedFile = frm.vm.StaffGrid.First(x => x.FIO.StartsWith(lastName));
            Run(frm.vm.SelectBtnClick);
        }
    }
}
