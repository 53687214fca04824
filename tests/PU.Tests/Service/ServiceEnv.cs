/*
 * NewInstall must run first: it sets the shared statics Dir, PU_DATA_DIR and Options.DBActual that
 * every other helper and test reads, and it can also create a work database. Until pumps the
 * Avalonia UI queue while dialogs and background work finish. Scalar and Text read the SQLite file
 * directly to check what the application wrote. TwoPagePdf builds a minimal valid PDF in memory.
 */
using System;
using System.IO;
using System.Linq;
using Avalonia.Controls;
using Avalonia.Threading;
using PU.Classes;
using PU.Models;
using Xunit;

namespace PU.Tests.Service
{
    /// <summary>
    /// A fresh install for one test: its own settings folder (PU_DATA_DIR) and a working database
    /// made by the database manager's code and registered as the active one.
    /// </summary>
    internal static class ServiceEnv
    {
        /// <summary>
        /// Holds the folder of the current test's install; every NewInstall call replaces it.
        /// </summary>
        public static string Dir;

        public static string NewInstall(bool withDatabase = true)
        {
            // A GUID without dashes gives each test its own folder, so files from earlier tests
            // are never seen.
            Dir = Path.Combine(Path.GetTempPath(), "pu-service-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Dir);
            Environment.SetEnvironmentVariable("PU_DATA_DIR", Dir);
            // Cleared even when no database is made, so no earlier test's database stays active.
            Options.DBActual = null;
            if (!withDatabase)
                return null;
            string db = Path.Combine(Dir, "work.db3");
            // createNewDB returns an empty string on success; any other text shows up in the
            // failing assert.
            Assert.Equal("", MethodsNonStatic.createNewDB(db));
            var props = new Props();
            props.ReadXml();
            props.Fields.DBList.Add(new DBEntry { name = "work", path = db, actual = true });
            props.WriteXml();
            // Takes index 0, relying on the fresh settings file's list being empty before the Add.
            Options.DBActual = props.Fields.DBList[0];
            return db;
        }

        public static Window Owner()
        {
            var w = new Window();
            // Shown so it can own the windows that the view models open.
            w.Show();
            return w;
        }

        /// <summary>Runs the UI queue until the condition holds (dialogs and workers post to it).</summary>
        public static void Until(Func<bool> done, int seconds = 30)
        {
            var end = DateTime.Now.AddSeconds(seconds);
            while (!done() && DateTime.Now < end)
            {
                Dispatcher.UIThread.RunJobs();
                System.Threading.Thread.Sleep(20);
            }
            // Asserting once more makes a timeout fail the test instead of returning quietly.
            Assert.True(done());
        }

        public static long Scalar(string db, string sql)
        {
            using var c = new System.Data.SQLite.SQLiteConnection("Data Source=" + db);
            c.Open();
            using var cmd = c.CreateCommand();
            cmd.CommandText = sql;
            // A query that yields no row gives 0.
            return System.Convert.ToInt64(cmd.ExecuteScalar() ?? 0L);
        }

        public static string Text(string db, string sql)
        {
            using var c = new System.Data.SQLite.SQLiteConnection("Data Source=" + db);
            c.Open();
            using var cmd = c.CreateCommand();
            cmd.CommandText = sql;
            // Convert.ToString turns a missing result into an empty string.
            return System.Convert.ToString(cmd.ExecuteScalar());
        }

        /// <summary>A PDF of two empty pages, the first landscape A4, the second portrait.</summary>
        public static byte[] TwoPagePdf()
        {
            // Objects are numbered from 1 in array order. The catalog points at object 2, whose
            // kids are pages 3 and 4. MediaBox sizes are in points, so 842 by 595 is A4 turned on
            // its side.
            string[] objs =
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [3 0 R 4 0 R] /Count 2 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 842 595] >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] >>",
            };
            var sb = new System.Text.StringBuilder("%PDF-1.4\n");
            var offsets = new System.Collections.Generic.List<int>();
            for (int i = 0; i < objs.Length; i++)
            {
                // Each object's offset is taken before it is written; all text is ASCII, so
                // character counts equal byte offsets.
                offsets.Add(sb.Length);
                sb.Append($"{i + 1} 0 obj\n{objs[i]}\nendobj\n");
            }
            int xref = sb.Length;
            // The table also counts the free object 0, giving 5 entries for these 4 objects.
            sb.Append($"xref\n0 {objs.Length + 1}\n0000000000 65535 f \n");
            // Every entry is 20 bytes: a 10-digit zero-padded offset, a space, generation 00000, a
            // space, n, a space and a newline.
            foreach (var o in offsets) sb.Append(o.ToString("D10") + " 00000 n \n");
            sb.Append($"trailer\n<< /Size {objs.Length + 1} /Root 1 0 R >>\nstartxref\n{xref}\n%%EOF\n");
            return System.Text.Encoding.ASCII.GetBytes(sb.ToString());
        }

        /// <summary>
        /// Returns the newest owned window of type T, or null when none is open.
        /// </summary>
        public static T Opened<T>(Window owner) where T : Window => owner.OwnedWindows.OfType<T>().LastOrDefault();
    }
}
