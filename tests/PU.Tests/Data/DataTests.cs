/*
 * Tests the databases the program makes and its settings file through the program's own entity
 * contexts and helpers: a new working database, the users database, the settings round trip,
 * report periods loaded through Options, and staff deletion with what hangs off it. Every test
 * points PU_DATA_DIR at one scratch folder shared by the whole class, so the settings file there
 * is shared state. Tests that touch that file hold a lock on typeof(Props). Those that need the
 * program to find a working database first write it into DBList as the actual entry. The class
 * sits in the "PU database" xUnit collection with the other database test classes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models;
using PU.UserAccess;
using Xunit;

namespace PU.Tests.Data
{
    /// <summary>
    /// The databases the program makes and the settings file, through the program's own contexts and
    /// helpers. Settings and the users database go to a scratch folder (PU_DATA_DIR).
    /// </summary>
    [Collection("PU database")]
    public class DataTests
    {
        /// <summary>
        /// Static, so it is set once and every test of the class uses the same folder and the same
        /// settings file.
        /// </summary>
        private static readonly string Dir = Path.Combine(Path.GetTempPath(), "pu-data-" + Guid.NewGuid().ToString("N"));

        /// <summary>
        /// xUnit makes a new instance for each test, so this runs before every test; creating a
        /// folder that already exists leaves it as it is.
        /// </summary>
        public DataTests()
        {
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("PU_DATA_DIR", Dir);
        }

        /// <summary>
        /// Each call makes a separate database file with a GUID name, so tests never share a
        /// working database; createNewDB must return an empty string, and any other text fails the
        /// test.
        /// </summary>
        private static string NewDb()
        {
            string path = Path.Combine(Dir, Guid.NewGuid().ToString("N") + ".db3");
            Assert.Equal("", MethodsNonStatic.createNewDB(path));
            return path;
        }

        [Fact]
        public void NewWorkingDatabaseHasTheFixedRowsAndKeepsWhatIsSaved()
        {
            string path = NewDb();

            // The version recorded in the freshly made file must equal the program's EmpVersion.
            Assert.Equal(MethodsNonStatic.EmpVersion, Methods.checkDBVersion(path, false).db_ver);
            using (var db = new pu6Entities(path))
            {
                Assert.Equal(new[] { "Исходная", "Корректирующая", "Отменяющая" }, db.TypeInfo.OrderBy(x => x.ID).Select(x => x.Name).ToArray());
                var ins = new Insurer { RegNum = "087001012345", NameShort = "ООО Ромашка", TypePayer = 0 };
                db.Insurer.Add(ins);
                db.SaveChanges();
                // 0 stands for "none" in key columns: foreign keys are off on the working connection.
                db.Staff.Add(new Staff { InsurerID = ins.ID, LastName = "Иванов", InsuranceNumber = "112233445", ControlNumber = 95, DepartmentID = 0 });
                db.SaveChanges();
            }
            // A second context reads from disk, so the checks see what was saved and not entities
            // still tracked by the first context.
            using (var db = new pu6Entities(path))
            {
                var staff = db.Staff.Single();
                Assert.Equal("ООО Ромашка", staff.Insurer.NameShort);
                Assert.Null(staff.Department);
            }
        }

        [Fact]
        public void UsersDatabaseIsMadeWithTheAdministrator()
        {
            // The path is new, so opening the context is what makes the users database and its
            // seeded rows.
            using var db = new xaccessEntities(Path.Combine(Dir, Guid.NewGuid().ToString("N") + ".db3"));
            var admin = db.Users.Single(x => x.Login == "Администратор");
            // The password is stored as a hash: the stored text is not "111", but
            // PasswordHash.Verify accepts "111" against it.
            Assert.NotEqual("111", admin.Password);
            Assert.True(PasswordHash.Verify("111", admin.Password));
            Assert.Equal("Администратор", admin.Role.Name);
            Assert.Equal(new[] { "Администратор", "Менеджер", "Пользователь" }, db.Roles.OrderBy(x => x.ID).Select(x => x.Name).ToArray());
        }

        [Fact]
        public void SettingsAreWrittenAndReadBack()
        {
            lock (typeof(Props))
            {
                // With no settings file, ReadXml must give defaults: an empty DBList, WAL journal
                // mode on, and the administrator as last user.
                File.Delete(Props.FilePath);
                var props = new Props();
                props.ReadXml();
                Assert.Empty(props.Fields.DBList);
                Assert.True(props.Fields.dbJournal_modeWAL);
                Assert.Equal("Администратор", props.Fields.xaccessLastName);

                // Unreadable XML must not leave the backup options null.
                File.WriteAllText(Props.FilePath, "<not xml");
                props.ReadXml();
                Assert.NotNull(props.Fields.Backup.autoBackup);

                props.Fields.DBList.Add(new DBEntry { name = "Основная", path = "/tmp/a.db3", actual = true });
                props.Fields.Backup.maxCount = new BackupOption { active = true, value = 5 };
                // Three different writers are used (WriteXml, writeSetting from Options.InsID and
                // Options.BU_Date, and setPackNum), and one fresh read must find all of their
                // values in the same file.
                props.WriteXml();
                Options.InsID = 42;
                Options.BU_Date = "01.02.2024";
                new MethodsNonStatic().writeSetting();
                props.setPackNum(new numPackSettings { FormName = "РСВ-1", Number = 17, Year = 2014, Quarter = 3 });

                var read = new Props();
                read.ReadXml();
                Assert.Equal("Основная", read.Fields.DBList.Single().ToString());
                Assert.Equal(5, read.Fields.Backup.maxCount.value);
                Assert.Equal(42, read.Fields.InsID);
                Assert.Equal("01.02.2024", read.Fields.BU_Date);
                Assert.Equal(17m, read.getPackNum("РСВ-1"));
                // A form with no stored pack number reads back as 1.
                Assert.Equal(1m, read.getPackNum("СЗВ-6"));
            }
        }

        [Fact]
        public void ReportPeriodsComeFromTheWorkingDatabase()
        {
            string path = NewDb();
            lock (typeof(Props))
            {
                var props = new Props();
                props.ReadXml();
                props.Fields.DBList = new List<DBEntry> { new DBEntry { name = "pu6", path = path, actual = true } };
                props.WriteXml();
                // Each list is set to null before it is read, so the read reaches the working
                // database just written into the settings.
                Options.RaschetPeriodInternal = null;
                Options.RaschetPeriodInternal2010_2013 = null;
                Options.RaschetPeriodInternal2017 = null;
                Options.RaschetPeriodInternal1996_2009 = null;

                var rp2014 = Options.RaschetPeriodInternal.Where(x => x.Year == 2014).ToList();
                // For 2014 the periods come in the order 3, 6, 9, 0, and the period with value 6
                // ends on 30 June 2014.
                Assert.Equal(new byte[] { 3, 6, 9, 0 }, rp2014.Select(x => x.Kvartal).ToArray());
                Assert.Equal(new DateTime(2014, 6, 30), rp2014.Single(x => x.Kvartal == 6).DateEnd);
                // The other three lists are split by year: 2010–2013, 2017 on with 0 only, and up
                // to 2009.
                Assert.All(Options.RaschetPeriodInternal2010_2013, x => Assert.InRange(x.Year, 2010, 2013));
                Assert.All(Options.RaschetPeriodInternal2017, x => Assert.True(x.Year >= 2017 && x.Kvartal == 0));
                Assert.All(Options.RaschetPeriodInternal1996_2009, x => Assert.True(x.Year <= 2009));
            }
        }

        [Fact]
        public void DeletingStaffTakesTheirFormsAndPeriodsWithThem()
        {
            string path = NewDb();
            long keepId, delId;
            using (var db = new pu6Entities(path))
            {
                var del = new Staff { InsurerID = 1, LastName = "Петров" };
                var keep = new Staff { InsurerID = 1, LastName = "Сидоров" };
                db.Staff.AddRange(del, keep);
                db.SaveChanges();
                // Only the staff member to be deleted gets a StajOsn period, so an empty StajOsn
                // table afterwards shows the period went with that form.
                var szv = new FormsSZV_6 { InsurerID = 1, StaffID = del.ID, TypeInfoID = 1, Year = 2012, Quarter = 1, DateFilling = DateTime.Today };
                szv.StajOsn.Add(new StajOsn { DateBegin = new DateTime(2012, 1, 1), DateEnd = new DateTime(2012, 3, 31) });
                db.FormsSZV_6.Add(szv);
                db.FormsSZV_6.Add(new FormsSZV_6 { InsurerID = 1, StaffID = keep.ID, TypeInfoID = 1, Year = 2012, Quarter = 1, DateFilling = DateTime.Today });
                db.SaveChanges();
                keepId = keep.ID; delId = del.ID;
            }

            var props = new Props();
            lock (typeof(Props))
            {
                props.ReadXml();
                props.Fields.DBList = new List<DBEntry> { new DBEntry { name = "pu6", path = path, actual = true } };
                props.WriteXml();
                // DeleteStaff finds the database through the settings file, which is why DBList is
                // rewritten first; an empty result means it succeeded.
                Assert.Equal("", Methods.DeleteStaff(new List<long> { delId }));
            }

            using (var db = new pu6Entities(path))
            {
                Assert.Equal(keepId, db.Staff.Single().ID);
                Assert.Equal(keepId, db.FormsSZV_6.Single().StaffID);
                Assert.Empty(db.StajOsn);
            }
        }
    }
}
