using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Avalonia.Controls;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using PU.ViewModels;
using PU.Views.MessageBox;
using Xunit;

namespace PU.Tests.Rsw2Rw3Spw2Szv6
{
    /// <summary>
    /// A fresh working database (the program's own "new database") per test, with one insurer
    /// chosen and one employee (payer category НР comes with it); the main window's menu opens the
    /// RSW-2, RW-3, SPW-2, SZV-6 and SZV-6-4 lists.
    /// </summary>
    internal static class Rsw2Rw3Spw2Szv6Db
    {
        public static string Dir;
        public static long CatID;
        public static Staff Staff;

        public static long Create()
        {
            Dir = Path.Combine(Path.GetTempPath(), "pu-rsw2-rw3-spw2-szv6-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("PU_DATA_DIR", Dir);
            string path = Path.Combine(Dir, "pu6.db3");
            Assert.Equal("", MethodsNonStatic.createNewDB(path));
            Options.DBActual = new DBEntry { name = "test", path = path, actual = true };
            using var db = new pu6Entities();
            var ins = new Insurer { Name = "ООО Ромашка", NameShort = "ООО Ромашка", RegNum = "087001234567", INN = "7701234567", KPP = "770101001", TypePayer = 0 };
            db.Insurer.Add(ins);
            db.SaveChanges();
            Options.InsID = ins.ID;
            CatID = db.PlatCategory.Single(x => x.Code == "НР").ID;
            Staff = new Staff { InsurerID = ins.ID, LastName = "Иванов", FirstName = "Иван", MiddleName = "Иванович", InsuranceNumber = "112233445", ControlNumber = byte.Parse(Utils.GetControlSumSSN("112-233-445")), Sex = 0, DateBirth = new DateTime(1965, 5, 4), Dismissed = 0 };
            db.Staff.Add(Staff);
            db.SaveChanges();
            return ins.ID;
        }

        /// <summary>The main window's menu item with this CommandParameter, and the window it opened.</summary>
        public static T Menu<T>(string name) where T : Window
        {
            var main = new Window();
            main.Show();
            new MainWindowViewModel(main).Open_Click(name);
            return Dialog<T>(main);
        }

        public static void Run(ICommand command)
        {
            command.Execute(null);
            Dispatcher.UIThread.RunJobs();
        }

        /// <summary>The dialog the last command opened over the owner.</summary>
        public static T Dialog<T>(Window owner) where T : Window
        {
            Dispatcher.UIThread.RunJobs();
            return owner.OwnedWindows.OfType<T>().Last();
        }

        /// <summary>The text of the message box the last command opened over the owner; Yes or Ok closes it.</summary>
        public static string Message(Window owner, bool yes = true)
        {
            var box = Dialog<MessageBoxFrm>(owner);
            var vm = (MessageBoxViewModel)box.DataContext;
            string text = vm.TextMain;
            if (vm.OkButton) vm.ThisClose_Click(); else if (yes) vm.YES_Click(); else vm.NO_Click();
            Dispatcher.UIThread.RunJobs();
            return text;
        }

        /// <summary>Picks the test's payer category in the category window the last command opened.</summary>
        public static void PickCategory(Window owner)
        {
            var frm = Dialog<PU.Views.Dictionaries.PlatCategoryFrm>(owner);
            var vm = (PlatCategoryFrmViewModel)frm.DataContext;
            vm.ComboxItem = 3;   // «Расчетный период с 2010 года»
            vm.SelectedItemGrid = vm.ItemsGrid.Single(x => x.ID == CatID);
            vm.SaveBtn_Click();
            Dispatcher.UIThread.RunJobs();
        }

        /// <summary>Adds a service period with one special condition in the «Стаж» list the last command opened over the owner.</summary>
        public static PU.Views.FormsSZV_6_4_2013.DopFunc.SZV_6_4_StajList AddPeriod(Window owner, int number, DateTime begin, DateTime end)
        {
            var staj = Dialog<PU.Views.FormsSZV_6_4_2013.DopFunc.SZV_6_4_StajList>(owner);
            Run(staj.vm.OsnAdd);
            var ovm = (PU.ViewModels.Staj.StajOsnViewModel)Dialog<PU.Views.Staj.StajOsn>(staj).DataContext;
            ovm.Number = number;
            ovm.DateStart = begin;
            ovm.DateEnd = end;
            Run(ovm.SaveBtn);
            staj.vm.OsnSelected = staj.vm.OsnList.Single(x => x.Number == number);
            Run(staj.vm.LgotAdd);
            var lvm = (PU.ViewModels.Staj.StajLgotViewModel)Dialog<PU.Views.Staj.StajLgot>(staj).DataContext;
            lvm.placeTextBox = "Цех " + number;
            Run(lvm.SaveBtn);
            return staj;
        }

        /// <summary>Text of the PDF the program's viewer, opened by the last command over the owner, shows; its name starts so.</summary>
        public static string PdfText(Window owner, string prefix)
        {
            string pdf = ((PDFViewerViewModel)Dialog<PU.Views.Viewers.PDFViewer>(owner).DataContext).PathFile;
            Assert.StartsWith(prefix, Path.GetFileName(pdf));
            using var doc = UglyToad.PdfPig.PdfDocument.Open(pdf);
            return string.Join("\n", doc.GetPages().Select(p => p.Text));
        }
    }
}
