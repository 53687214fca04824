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

namespace PU.Tests.Rsw1
{
    /// <summary>
    /// A fresh working database (the program's own "new database") per test, with one insurer
    /// chosen and two employees (the dictionary rows RSW-1 needs, tariff code 01 for payer category
    /// НР with its rates, come with the new database); the main window's menu opens the RSW-1 windows.
    /// </summary>
    internal static class Rsw1Db
    {
        public static string Dir;
        public static long CatID;

        public static long Create()
        {
            Dir = Path.Combine(Path.GetTempPath(), "pu-rsw1-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("PU_DATA_DIR", Dir);
            string path = Path.Combine(Dir, "pu6.db3");
            Assert.Equal("", MethodsNonStatic.createNewDB(path));
            Options.DBActual = new DBEntry { name = "test", path = path, actual = true };
            Transport.ID = 0;
            RSW2014_Stat.Saved = false;
            using var db = new pu6Entities();
            var ins = new Insurer { Name = "ООО Ромашка", NameShort = "ООО Ромашка", RegNum = "087001234567", INN = "7701234567", KPP = "770101001", TypePayer = 0 };
            db.Insurer.Add(ins);
            db.SaveChanges();
            Options.InsID = ins.ID;
            CatID = db.PlatCategory.Single(x => x.Code == "НР").ID;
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

        /// <summary>Section 6 record of an employee for a 2014 period with one 6.4 row (payments of the three months, all in the base).</summary>
        public static FormsRSW2014_1_Razd_6_1 AddIndSved(string lastName, byte quarter, decimal m1, decimal m2, decimal m3, long typeInfo = 1)
        {
            using var db = new pu6Entities();
            var st = db.Staff.First(x => x.LastName == lastName);
            var r = new FormsRSW2014_1_Razd_6_1 { InsurerID = Options.InsID, StaffID = st.ID, TypeInfoID = typeInfo, Year = 2014, Quarter = quarter, CorrectionNum = 0, DateFilling = DateTime.Today, SumFeePFR = 0 };
            db.FormsRSW2014_1_Razd_6_1.Add(r);
            db.SaveChanges();
            db.FormsRSW2014_1_Razd_6_4.Add(new FormsRSW2014_1_Razd_6_4 { FormsRSW2014_1_Razd_6_1_ID = r.ID, PlatCategoryID = CatID,
                s_0_0 = m1 + m2 + m3, s_0_1 = m1 + m2 + m3, s_1_0 = m1, s_1_1 = m1, s_2_0 = m2, s_2_1 = m2, s_3_0 = m3, s_3_1 = m3 });
            db.SaveChanges();
            return r;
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

        public static void WaitFor(Func<bool> done)
        {
            for (int i = 0; i < 300 && !done(); i++)
            {
                Dispatcher.UIThread.RunJobs();
                System.Threading.Thread.Sleep(50);
            }
            Assert.True(done());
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
    }
}
