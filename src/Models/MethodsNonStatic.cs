using System;
using System.IO;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using PU.Classes;

namespace PU.Models
{
    /// <summary>
    /// Writes the settings kept in Options and makes the program's database files.
    /// </summary>
    public class MethodsNonStatic
    {
        /// <summary>
        /// Version given to the template database (PRAGMA user_version); a working database with a
        /// lower one is upgraded from the template at start.
        /// </summary>
        public const int EmpVersion = 1;

        private static readonly object empLock = new object();

        public static string EmpPath => Path.Combine(AppContext.BaseDirectory, "Base_emp", "pu6_emp.db3");
        public static string EmpSqlPath => Path.Combine(AppContext.BaseDirectory, "Base_emp", "pu6_emp.sql");

        /// <summary>
        /// Saves the state kept in Options (current insurer, folders, window values, last backup...)
        /// into the settings file, leaving the rest of the file as it is.
        /// </summary>
        public void writeSetting()
        {
            var props = new Props();
            props.ReadXml();
            Options.Save(props.Fields);
            props.WriteXml();
        }

        /// <summary>
        /// Makes the scratch database of the RSW-1 packs anew. Returns "" or the error text.
        /// </summary>
        public string createXmlDB(string path)
        {
            try
            {
                if (File.Exists(path)) File.Delete(path);
                using (var db = new pfrXMLEntities(path))
                    db.Database.EnsureCreated();
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// Makes the template database Base_emp/pu6_emp.db3 when it is absent, empty or older than the
        /// seed script: the schema
        /// from the model, the rows of Base_emp/pu6_emp.sql, and the version. Returns "" or the error text.
        /// </summary>
        public static string createEmpDB()
        {
            lock (empLock)
            try
            {
                // A template older than the seed script (a program update) is made anew.
                if (File.Exists(EmpPath) && new FileInfo(EmpPath).Length > 0
                    && !(File.Exists(EmpSqlPath) && File.GetLastWriteTimeUtc(EmpSqlPath) > File.GetLastWriteTimeUtc(EmpPath))) return "";
                string sql = File.Exists(EmpSqlPath) ? File.ReadAllText(EmpSqlPath) : "";
                string tmp = EmpPath + ".tmp";
                string res = createDBFile(tmp, sql);
                if (res != "") return res;
                File.Move(tmp, EmpPath, true);
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// A new working database at the path: a copy of the template (made first when absent).
        /// Returns "" or the error text.
        /// </summary>
        public static string createNewDB(string path)
        {
            try
            {
                string res = createEmpDB();
                if (res != "") return res;
                if (!string.IsNullOrEmpty(Path.GetDirectoryName(path)))
                    Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.Copy(EmpPath, path, false);
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        /// <summary>
        /// The schema of pu6Entities in a new file, then the seed SQL and PRAGMA user_version.
        /// </summary>
        public static string createDBFile(string path, string seedSql)
        {
            try
            {
                if (File.Exists(path)) File.Delete(path);
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
                using (var db = new pu6Entities(path))
                {
                    db.Database.EnsureCreated();
                    db.Database.OpenConnection();
                    if (!string.IsNullOrWhiteSpace(seedSql))
                    {
                        using (var cmd = db.Database.GetDbConnection().CreateCommand())
                        {
                            cmd.CommandText = seedSql;
                            cmd.ExecuteNonQuery();
                        }
                    }
                    db.Database.ExecuteSqlRaw("PRAGMA user_version=" + EmpVersion + ";");
                }
                Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
                return "";
            }
            catch (Exception ex)
            {
                Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
                return ex.Message;
            }
        }
    }
}
