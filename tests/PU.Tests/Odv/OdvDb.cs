using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Avalonia.Controls;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using Xunit;

namespace PU.Tests.Odv
{
    /// <summary>
    /// A fresh working database per test (the program's own "new database") with one insurer, one
    /// employee and one working-condition code, and the helpers that press a button and find the
    /// dialog it opened.
    /// </summary>
    internal static class OdvDb
    {
        public static long StaffID;
        public static string Dir;

        public static string Create()
        {
            string dir = Path.Combine(Path.GetTempPath(), "pu-odv-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Dir = dir;
            Environment.SetEnvironmentVariable("PU_DATA_DIR", dir);
            string path = Path.Combine(dir, "pu6.db3");
            Assert.Equal("", MethodsNonStatic.createNewDB(path));
            Options.DBActual = new DBEntry { name = "test", path = path, actual = true };
            Transport.ID = 0;
            using var db = new pu6Entities();
            var ins = new Insurer { Name = "ООО Ромашка", NameShort = "ООО Ромашка", RegNum = "0870012345", RegNumOld = "087-001-123456", INN = "7701234567", KPP = "770101001", TypePayer = 0, BossFIO = "Петров Петр Петрович", BossDolgn = "Директор" };
            db.Insurer.Add(ins);
            db.SpecOcenkaUslTruda.Add(new SpecOcenkaUslTruda { Code = "1", Name = "Опасный класс" });
            db.SaveChanges();
            var st = new Staff { InsurerID = ins.ID, LastName = "Иванов", FirstName = "Иван", MiddleName = "Иванович", InsuranceNumber = "112233445", ControlNumber = 95 };
            db.Staff.Add(st);
            db.SaveChanges();
            Options.InsID = ins.ID;
            StaffID = st.ID;
            return dir;
        }

        /// <summary>An ODV-1 form of the given type with one SZV-STAJ record and one period.</summary>
        public static FormsODV_1_2017 AddOdvWithStaj(byte typeForm = 1)
        {
            using var db = new pu6Entities();
            var odv = new FormsODV_1_2017 { InsurerID = Options.InsID, Year = 2019, Code = 0, TypeInfo = 0, TypeForm = typeForm, DateFilling = new DateTime(2020, 1, 20), ConfirmLastName = "Петров" };
            var sz = new FormsSZV_STAJ_2017 { InsurerID = Options.InsID, StaffID = StaffID, Year = 2019, TypeInfo = 0, DateFilling = new DateTime(2020, 1, 20), OPSFeeNach = 1 };
            sz.StajOsn.Add(new StajOsn { Number = 1, DateBegin = new DateTime(2019, 1, 1), DateEnd = new DateTime(2019, 12, 31) });
            odv.FormsSZV_STAJ_2017.Add(sz);
            db.FormsODV_1_2017.Add(odv);
            db.SaveChanges();
            return odv;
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
    }
}
