using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Avalonia.Controls;
using PU.Models;

namespace PU.Classes
{
    /// <summary>
    /// The program's saved settings: an XML file (XmlSerializer over SettingsFields) in the user's
    /// data folder, ~/.local/share/DocumentsPU/settings.xml on Linux. Every pu6Entities reads it, so
    /// ReadXml never throws: a missing or broken file gives the defaults.
    /// </summary>
    public class Props
    {
        /// <summary>
        /// Folder of the settings, the users database and the address base; the log sits in Logs
        /// under it. The environment variable PU_DATA_DIR moves it (tests point it at a scratch folder).
        /// </summary>
        public static string DataFolder
        {
            get
            {
                string dir = Environment.GetEnvironmentVariable("PU_DATA_DIR");
                if (string.IsNullOrWhiteSpace(dir))
                    dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "DocumentsPU");
                return dir;
            }
        }

        public static string FilePath => Path.Combine(DataFolder, "settings.xml");

        public SettingsFields Fields { get; set; } = new SettingsFields();

        public void ReadXml()
        {
            SettingsFields f = null;
            try
            {
                if (File.Exists(FilePath))
                {
                    using (var stream = File.OpenRead(FilePath))
                        f = (SettingsFields)new XmlSerializer(typeof(SettingsFields)).Deserialize(stream);
                }
            }
            catch
            {
                f = null;
            }
            Fields = f ?? new SettingsFields();
            Fields.Normalize();
        }

        public void WriteXml()
        {
            Directory.CreateDirectory(DataFolder);
            Fields.Normalize();
            string tmp = FilePath + ".tmp";
            using (var stream = File.Create(tmp))
                new XmlSerializer(typeof(SettingsFields)).Serialize(stream, Fields);
            File.Move(tmp, FilePath, true);
        }

        /// <summary>
        /// Keeps the values of a window's controls. Readers look them up by the window's Title (most)
        /// or Name (ADW-1/2/3), so the entry is stored under both when they differ.
        /// </summary>
        public void setFormParams(Window w, List<WindowData> list)
        {
            if (w == null) return;
            var keys = new List<string>();
            if (!string.IsNullOrEmpty(w.Title)) keys.Add(w.Title);
            if (!string.IsNullOrEmpty(w.Name) && !keys.Contains(w.Name)) keys.Add(w.Name);

            ReadXml();
            Options.formParams ??= new List<FormParams>();
            foreach (var key in keys)
            {
                Options.formParams.RemoveAll(x => x.name == key);
                Options.formParams.Add(new FormParams { name = key, windowData = new List<WindowData>(list ?? new List<WindowData>()) });
            }
            Fields.formParams = Options.formParams;
            WriteXml();
        }

        /// <summary>
        /// Number of the next pack of the form, as saved by setPackNum; 1 when none is saved.
        /// </summary>
        public decimal getPackNum(string formName)
        {
            ReadXml();
            var ps = Fields.packNums.FirstOrDefault(x => x.FormName == formName);
            return ps != null && ps.Number > 0 ? ps.Number : 1;
        }

        public void setPackNum(numPackSettings ps)
        {
            if (ps == null) return;
            ReadXml();
            Fields.packNums.RemoveAll(x => x.FormName == ps.FormName);
            Fields.packNums.Add(ps);
            WriteXml();
        }
    }

    /// <summary>
    /// What settings.xml holds.
    /// </summary>
    public class SettingsFields
    {
        public List<DBEntry> DBList { get; set; } = new List<DBEntry>();
        public string BU_Date { get; set; }
        public BackupSettings Backup { get; set; } = new BackupSettings();
        public bool isBlackFun { get; set; }
        public bool fixCurrentInsurer { get; set; }
        public bool getInsurerFIOtoNewForm { get; set; }
        public bool saveLastPackNum { get; set; }
        public bool autoCheckNewVersion { get; set; }
        public bool ecpcheck { get; set; }
        public bool dbJournal_modeWAL { get; set; } = true;
        public string pathCheckPfr { get; set; } = "";
        public string xaccessLastName { get; set; } = "Администратор";
        public bool rememberLastLogin { get; set; }
        public bool printAllPagesRSV1 { get; set; }
        public int inputTypeRSW1 { get; set; }
        /// <summary>
        /// Mail server of the feedback form.
        /// </summary>
        public string smtpHost { get; set; } = "smtp.yandex.ru";
        public int smtpPort { get; set; } = 465;

        // The state of Options that writeSetting keeps between runs.
        public long InsID { get; set; }
        public int EFS_ID { get; set; }
        public int LastSelectedID { get; set; }
        public List<InsurerFolder> InsurerFolders { get; set; } = new List<InsurerFolder>();
        public InsurerFolder CurrentInsurerFolders { get; set; } = new InsurerFolder();
        public List<FormParams> formParams { get; set; } = new List<FormParams>();
        public List<numPackSettings> packNums { get; set; } = new List<numPackSettings>();

        /// <summary>
        /// Lists and sub-objects are never null after reading.
        /// </summary>
        public void Normalize()
        {
            DBList ??= new List<DBEntry>();
            Backup ??= new BackupSettings();
            Backup.autoBackup ??= new BackupOption();
            Backup.maxCount ??= new BackupOption();
            InsurerFolders ??= new List<InsurerFolder>();
            CurrentInsurerFolders ??= new InsurerFolder();
            formParams ??= new List<FormParams>();
            packNums ??= new List<numPackSettings>();
            pathCheckPfr ??= "";
        }
    }

    /// <summary>
    /// Automatic backup on close: every autoBackup.value days, keeping maxCount.value copies, into pathLast.
    /// </summary>
    public class BackupSettings
    {
        public BackupOption autoBackup { get; set; } = new BackupOption();
        public BackupOption maxCount { get; set; } = new BackupOption();
        public string pathLast { get; set; }
    }

    public class BackupOption
    {
        public bool active { get; set; }
        public int value { get; set; }
    }

    /// <summary>
    /// A working database in the database manager's list; the list shows its name.
    /// </summary>
    public class DBEntry
    {
        public string name { get; set; }
        public string path { get; set; }
        public bool actual { get; set; }

        public override string ToString() => name;
    }

    /// <summary>
    /// Import and export folders kept per insurer (by registration number).
    /// </summary>
    public class InsurerFolder
    {
        public string regnum { get; set; }
        public string importPath { get; set; }
        public string exportPath { get; set; }
    }
}
