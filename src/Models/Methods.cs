using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Avalonia.Controls;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using PU.Classes;
using PU.Models.ModelView;
using PU.UserAccess;

namespace PU.Models
{
    /// <summary>
    /// Database-side helpers the windows share: versions, journal mode, users' access, the header
    /// line of the current insurer and the deletes that take a record's dependent rows with it.
    /// </summary>
    public static class Methods
    {
        /// <summary>
        /// Version of a database file (PRAGMA user_version) beside the program's.
        /// </summary>
        public static DBVer checkDBVersion(string path, bool emp)
        {
            return PU.Services.DatabaseVersion.DBVersion(path, emp);
        }

        /// <summary>
        /// Switches the working database to the WAL journal (true) or back to DELETE.
        /// </summary>
        public static void setDBjurnal_mode(bool wal, Window owner)
        {
            try
            {
                using (var db = new pu6Entities())
                {
                    db.Database.OpenConnection();
                    db.Database.ExecuteSqlRaw(wal ? "PRAGMA journal_mode=WAL;" : "PRAGMA journal_mode=DELETE;");
                }
            }
            catch (Exception ex)
            {
                new PU.Services.Logging().LogError("Methods_setDBjurnal_mode_" + ex.Message);
            }
        }

        /// <summary>
        /// Records a login: last access date, login count and an entry in the activity log.
        /// </summary>
        public static void checkAndSetActiveUser(Users user)
        {
            if (user == null) return;
            using (var db = new xaccessEntities())
            {
                var u = db.Users.FirstOrDefault(x => x.ID == user.ID);
                if (u == null) return;
                u.LastAccessDate = DateTime.Now;
                u.Counter = (short)((u.Counter ?? 0) + 1);
                var dbEntry = Options.DBActual;
                db.Activity.Add(new Activity { UserID = u.ID, ActionDate = DateTime.Now, Action = "Вход в программу", BaseName = dbEntry?.name, BasePath = dbEntry?.path });
                db.SaveChanges();
                user.LastAccessDate = u.LastAccessDate;
                user.Counter = u.Counter;
            }
        }

        /// <summary>
        /// The current user's access to a window: 1 full, 2 read-only, 3 none. The access objects
        /// joined to the form in FormsToObjects decide; the strictest level wins. Without a user or
        /// without any rule the access is full.
        /// </summary>
        public static long checkUserAccessLevel(string formName)
        {
            try
            {
                var user = Options.User;
                if (user == null) return 1;
                using (var db = new xaccessEntities())
                {
                    var objectIds = db.FormsToObjects.Where(x => x.Forms.Name == formName && x.ObjectsID != null).Select(x => x.ObjectsID.Value).ToList();
                    if (objectIds.Count == 0) return 1;
                    var levels = db.UsersAccessLevelToObjects
                        .Where(x => x.UsersID == user.ID && x.AccessObjectID != null && objectIds.Contains(x.AccessObjectID.Value) && x.AccessLevelID != null)
                        .Select(x => x.AccessLevelID.Value).ToList();
                    return levels.Count == 0 ? 1 : levels.Max();
                }
            }
            catch
            {
                return 1;
            }
        }

        /// <summary>
        /// The header line of the lists: "Страхователь: [087-001-012345] ООО Ромашка".
        /// </summary>
        public static string HeaderChange()
        {
            try
            {
                using (var db = new pu6Entities())
                {
                    var ins = db.Insurer.FirstOrDefault(x => x.ID == Options.InsID);
                    if (ins == null) return "Страхователь не выбран";
                    return new InsurerViewModel(ins).DropDownName;
                }
            }
            catch
            {
                return "Страхователь не выбран";
            }
        }

        /// <summary>
        /// Puts the element and all its descendants without a namespace into the given one.
        /// </summary>
        public static void SetDefaultXmlNamespace(XElement xelem, XNamespace xmlns)
        {
            if (xelem == null) return;
            if (xelem.Name.NamespaceName == string.Empty)
                xelem.Name = xmlns + xelem.Name.LocalName;
            foreach (var e in xelem.Elements())
                SetDefaultXmlNamespace(e, xmlns);
        }

        public static string DeleteStaff(List<long> ids) => DeleteRows("Staff", ids);
        public static string DeleteStaff(long id) => DeleteRows("Staff", new[] { id });
        public static string DeleteInsurer(List<long> ids) => DeleteRows("Insurer", ids);
        public static string DeleteEFS(long id) => DeleteRows("FormsEFS_2023", new[] { id });
        public static string DeleteEfsOSS(long id) => DeleteRows("FormsOSS_2023", new[] { id });
        public static string DeleteEfsDNP(long id) => DeleteRows("FormsDNP_2023", new[] { id });
        public static string DeleteEfsDSW(long id) => DeleteRows("FormsDSW_2023", new[] { id });
        public static string DeleteEfsZP(long id) => DeleteRows("FormsZP_Razd_1", new[] { id });
        public static string DeleteEfsStaj(long id) => DeleteRows("FormsSZV_STAJ_2023", new[] { id });
        public static string DeleteEfsTD(long id) => DeleteRows("FormsSZV_TD_2020_Staff", new[] { id });
        public static string DeleteDSO(long id) => DeleteRows("FormsSZV_DSO", new[] { id });

        /// <summary>
        /// Deletes the rows of a table with every row that depends on them: a table whose column is
        /// named after this one (StaffID, FormsEFS_2023_ID...) loses the rows pointing here, and so on
        /// down. Returns "" on success, else the error text; nothing is deleted then.
        /// </summary>
        public static string DeleteRows(string table, IEnumerable<long> ids)
        {
            var list = ids?.Distinct().ToList() ?? new List<long>();
            if (list.Count == 0) return "";
            try
            {
                using (var db = new pu6Entities())
                {
                    var conn = db.Database.GetDbConnection();
                    db.Database.OpenConnection();
                    var columns = ReadColumns(conn);
                    using (var tr = conn.BeginTransaction())
                    {
                        DeleteRows(conn, tr, columns, table, list, 0);
                        tr.Commit();
                    }
                }
                return "";
            }
            catch (Exception ex)
            {
                return ex.Message;
            }
        }

        private static Dictionary<string, List<string>> ReadColumns(System.Data.Common.DbConnection conn)
        {
            var tables = new List<string>();
            using (var cmd = conn.CreateCommand())
            {
                cmd.CommandText = "SELECT name FROM sqlite_master WHERE type='table' AND name NOT LIKE 'sqlite_%'";
                using (var r = cmd.ExecuteReader())
                    while (r.Read()) tables.Add(r.GetString(0));
            }
            var res = new Dictionary<string, List<string>>();
            foreach (var t in tables)
            {
                var cols = new List<string>();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.CommandText = "SELECT name FROM pragma_table_info(@t)";
                    var p = cmd.CreateParameter(); p.ParameterName = "@t"; p.Value = t; cmd.Parameters.Add(p);
                    using (var r = cmd.ExecuteReader())
                        while (r.Read()) cols.Add(r.GetString(0));
                }
                res[t] = cols;
            }
            return res;
        }

        private static void DeleteRows(System.Data.Common.DbConnection conn, System.Data.Common.DbTransaction tr, Dictionary<string, List<string>> columns, string table, List<long> ids, int depth)
        {
            if (ids.Count == 0 || depth > 8) return;
            string inList = string.Join(",", ids.Select((x, i) => "@p" + i));
            foreach (var child in columns)
            {
                string fk = child.Value.FirstOrDefault(c => c == table + "ID" || c == table + "_ID");
                if (fk == null || child.Key == table) continue;
                var childIds = new List<long>();
                using (var cmd = conn.CreateCommand())
                {
                    cmd.Transaction = tr;
                    cmd.CommandText = $"SELECT [ID] FROM [{child.Key}] WHERE [{fk}] IN ({inList})";
                    AddIds(cmd, ids);
                    using (var r = cmd.ExecuteReader())
                        while (r.Read()) childIds.Add(Convert.ToInt64(r.GetValue(0)));
                }
                DeleteRows(conn, tr, columns, child.Key, childIds, depth + 1);
            }
            using (var cmd = conn.CreateCommand())
            {
                cmd.Transaction = tr;
                cmd.CommandText = $"DELETE FROM [{table}] WHERE [ID] IN ({inList})";
                AddIds(cmd, ids);
                cmd.ExecuteNonQuery();
            }
        }

        private static void AddIds(System.Data.Common.DbCommand cmd, List<long> ids)
        {
            for (int i = 0; i < ids.Count; i++)
            {
                var p = cmd.CreateParameter();
                p.ParameterName = "@p" + i;
                p.Value = ids[i];
                cmd.Parameters.Add(p);
            }
        }
    }
}
