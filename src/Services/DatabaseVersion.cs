/*
 * Compares the SQLite user_version of a reference database ("emp") with that of the working
 * database ("current"). CheckVersion only decides whether the reference is newer and stores the
 * answer in isNeedUpdate. ReadAndUpdateVersion repeats the same checks and then writes the
 * reference's number into the working database. Both methods do nothing when either file is
 * missing or empty. DBVersion and setDBVersion open their own connection on every call and swallow
 * any error.
 */
using PU.Models;

using System;
using System.Data.SQLite;
using System.IO;
using System.Reflection;

namespace PU.Services
{

	class DatabaseVersion
	{

		/// <summary>
		/// Shared result of the most recent CheckVersion, reset to false at the start of each call.
		/// </summary>
		static public bool isNeedUpdate;
		/// <summary>
		/// Copied from the reference database's check, and set only when both files pass the
		/// existence and size checks.
		/// </summary>
		public static int app_ver { get; set; }
		public static bool CheckVersion(string emp, string current)
		{
			isNeedUpdate = false;

			//Если текущая БД не новая а эталонна не указана что не новая
			if (string.IsNullOrWhiteSpace(emp) || !File.Exists(emp) || (new FileInfo(emp)).Length == 0)
			{
				return false;
			}

			if ((string.IsNullOrWhiteSpace(current) || !File.Exists(current) || (new FileInfo(current)).Length == 0))
			{
				return false;
			}

			var dbMainVer = PU.Models.Methods.checkDBVersion(emp, true);
			app_ver = dbMainVer.app_ver;
			var dbless = DBVersion(current, false);

			// A reference version of 0 (never set or unreadable) never triggers an update. For
			// example, emp 5 and current 3 gives true, while current 5 gives false.
			if (dbMainVer.db_ver > 0 && dbless.db_ver < dbMainVer.db_ver)
			{
				isNeedUpdate = true;
			}

			return isNeedUpdate;
		}


		public static void ReadAndUpdateVersion(string emp, string current)
		{
			//Если текущая БД не новая а эталонна не указана что не новая
			if (string.IsNullOrWhiteSpace(emp) || !File.Exists(emp) || (new FileInfo(emp)).Length == 0)
			{
				return;
			}

			if ((string.IsNullOrWhiteSpace(current) || !File.Exists(current) || (new FileInfo(current)).Length == 0))
			{
				return;
			}

			var dbMainVer = PU.Models.Methods.checkDBVersion(emp, true);
			app_ver = dbMainVer.app_ver;
			var dless = DBVersion(current, false);

			if (dbMainVer.db_ver > 0 && dless.db_ver < dbMainVer.db_ver)
			{
				setDBVersion(current, dbMainVer.db_ver);
			}
		}

		/// <summary>
		/// Версия базы данных
		/// если для базы не проставлена версия, считается 0
		/// </summary>
		public static DBVer DBVersion(string dbpath, bool emptyBase)
		{
			// Any failure, such as an open error, returns these zero defaults, so an unreadable
			// database reads as version 0.
			DBVer dbVer = new DBVer { app_ver = 0, db_ver = 0, checkResult = false };
			string sql = "PRAGMA user_version;";

			try
			{
				using (SQLiteConnection db = new SQLiteConnection("Data Source=" + dbpath, true))
				{
					using (SQLiteCommand command = new SQLiteCommand(db))
					{
						db.Open();
						command.CommandText = sql;
						int version = 0;
						// user_version is an integer kept in the database header and is 0 until it
						// is set. A failed parse also leaves 0.
						int.TryParse(command.ExecuteScalar().ToString(), out version);

						
						//Версия приложения и версия в локальной базе совпадают 
						Version ver = Assembly.GetExecutingAssembly().GetName().Version;
						dbVer.app_ver = ver.Revision;
						dbVer.db_ver = version;
						dbVer.checkResult = (ver.Revision == version);

						db.Close();
					}
				}
			}
			catch (Exception)
			{
			}


			return dbVer;
		}

		public static bool setDBVersion(string dbpath, int ver)
		{
			bool res = false;
			string sql = "PRAGMA user_version=" + ver.ToString() + ";";

			try
			{
				using (SQLiteConnection db = new SQLiteConnection("Data Source=" + dbpath, true))
				{
					using (SQLiteCommand command = new SQLiteCommand(db))
					{
						db.Open();
						command.CommandText = sql;
						command.ExecuteNonQuery();
						db.Close();
						res = true;
					}
				}
			}
			catch (Exception)
			{
			}
			return res;
		}
	}
}
