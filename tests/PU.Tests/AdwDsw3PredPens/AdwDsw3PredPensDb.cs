using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Avalonia.Controls;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using Xunit;

namespace PU.Tests.AdwDsw3PredPens
{
    /// <summary>
    /// A fresh working database (the program's own "new database"), settings folder and export
    /// folder per test, with one insurer chosen and one employee.
    /// </summary>
    internal static class AdwDsw3PredPensDb
    {
        public static string Dir;

        public static long Create()
        {
            Dir = Path.Combine(Path.GetTempPath(), "pu-adw-dsw3-predpens-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("PU_DATA_DIR", Dir);
            string path = Path.Combine(Dir, "pu6.db3");
            Assert.Equal("", MethodsNonStatic.createNewDB(path));
            Options.DBActual = new DBEntry { name = "test", path = path, actual = true };
            Transport.ID = 0;
            IsMainWindow.isMainWindow = true;
            using var db = new pu6Entities();
            var ins = new Insurer { Name = "ООО Ромашка", NameShort = "ООО Ромашка", RegNum = "087001234567", INN = "7701234567", KPP = "770101001", TypePayer = 0 };
            db.Insurer.Add(ins);
            db.SaveChanges();
            Options.InsID = ins.ID;
            Options.CurrentInsurerFolders = new InsurerFolder { regnum = ins.RegNum, exportPath = Dir, importPath = Dir };
            return ins.ID;
        }

        /// <summary>SNILS "112-233-445 95" style text with its real control sum.</summary>
        public static string Snils(string num) => num + " " + Utils.GetControlSumSSN(num).PadLeft(2, '0');

        public static Staff AddStaff(string last, string first, string num, DateTime? birth = null)
        {
            using var db = new pu6Entities();
            var st = new Staff { InsurerID = Options.InsID, LastName = last, FirstName = first, MiddleName = "Иванович", InsuranceNumber = num.Replace("-", ""), ControlNumber = byte.Parse(Utils.GetControlSumSSN(num)), Sex = 0, DateBirth = birth ?? new DateTime(1965, 5, 4), Dismissed = 0 };
            db.Staff.Add(st);
            db.SaveChanges();
            return st;
        }

        public static void Run(ICommand command)
        {
            command.Execute(null);
            Dispatcher.UIThread.RunJobs();
        }

        /// <summary>
        /// True once the file exists and is not empty; the print view models export
        /// asynchronously.
        /// </summary>
        public static bool WaitFile(string path)
        {
            for (int i = 0; i < 100; i++)
            {
                Dispatcher.UIThread.RunJobs();
                if (File.Exists(path) && new FileInfo(path).Length > 0) return true;
                System.Threading.Thread.Sleep(100);
            }
            return false;
        }

        /// <summary>The text of all pages of a PDF the program made.</summary>
        public static string PdfText(string path)
        {
            using var doc = UglyToad.PdfPig.PdfDocument.Open(path);
            return string.Concat(doc.GetPages().Select(p => p.Text));
        }

        /// <summary>The dialog the last command opened over the owner.</summary>
        public static T Dialog<T>(Window owner) where T : Window
        {
            Dispatcher.UIThread.RunJobs();
            return owner.OwnedWindows.OfType<T>().Last();
        }
    }
}
