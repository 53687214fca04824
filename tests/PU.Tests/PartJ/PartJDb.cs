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

namespace PU.Tests.PartJ
{
    /// <summary>
    /// A fresh working database (the program's own "new database") per test, with one insurer
    /// chosen, one employee and a payer category; the main window's menu opens the part J lists.
    /// </summary>
    internal static class PartJDb
    {
        public static string Dir;
        public static long CatID;
        public static Staff Staff;

        public static long Create()
        {
            Dir = Path.Combine(Path.GetTempPath(), "pu-partj-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("PU_DATA_DIR", Dir);
            string path = Path.Combine(Dir, "pu6.db3");
            Assert.Equal("", MethodsNonStatic.createNewDB(path));
            Options.DBActual = new DBEntry { name = "test", path = path, actual = true };
            using var db = new pu6Entities();
            var ins = new Insurer { Name = "ООО Ромашка", NameShort = "ООО Ромашка", RegNum = "087001234567", INN = "7701234567", KPP = "770101001", TypePayer = 0 };
            db.Insurer.Add(ins);
            var per = new PlatCategoryRaschPer { NAME = "2010-2013", DateBegin = new DateTime(2010, 1, 1) };
            db.PlatCategoryRaschPer.Add(per);
            db.SaveChanges();
            var cat = new PlatCategory { Code = "НР", Name = "Общий тариф", DateBegin = new DateTime(2010, 1, 1), PlatCategoryRaschPerID = per.ID };
            db.PlatCategory.Add(cat);
            db.SaveChanges();
            Options.InsID = ins.ID;
            CatID = cat.ID;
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
            vm.SelectedItemGrid = vm.ItemsGrid.Single(x => x.ID == CatID);
            vm.SaveBtn_Click();
            Dispatcher.UIThread.RunJobs();
        }

        /// <summary>Text of the newest PDF in the program's Temp folder whose name starts so.</summary>
        public static string PdfText(string prefix)
        {
            string pdf = Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Temp"), prefix + "*.pdf", SearchOption.AllDirectories).OrderBy(File.GetLastWriteTime).Last();
            using var doc = UglyToad.PdfPig.PdfDocument.Open(pdf);
            return string.Join("\n", doc.GetPages().Select(p => p.Text));
        }
    }
}
