using System;
using System.Collections.Generic;
using System.Linq;
using PU.Models;

namespace PU.Classes
{
    /// <summary>
    /// Run-time state shared by the windows. It is filled from the saved settings on first use;
    /// MethodsNonStatic.writeSetting writes the kept part back. The report periods are read from
    /// the RaschetPeriod table of the working database when first asked for.
    /// </summary>
    public static class Options
    {
        static Options()
        {
            Load();
        }

        /// <summary>
        /// Current insurer (0 = none chosen).
        /// </summary>
        public static long InsID { get; set; }
        public static DBEntry DBActual { get; set; }
        public static PU.UserAccess.Users User { get; set; }
        public static List<FormParams> formParams { get; set; } = new List<FormParams>();
        public static List<InsurerFolder> InsurerFolders { get; set; } = new List<InsurerFolder>();
        public static InsurerFolder CurrentInsurerFolders { get; set; } = new InsurerFolder();
        public static bool ecpcheck { get; set; }
        public static bool fixCurrentInsurer { get; set; }
        public static bool getInsurerFIOtoNewForm { get; set; }
        public static bool saveLastPackNum { get; set; }
        public static string pathCheckPfr { get; set; } = "";
        public static string BU_Date { get; set; }
        public static int EFS_ID { get; set; }
        public static int LastSelectedID { get; set; }
        public static MROT mrot { get; set; }
        /// <summary>
        /// RSW-1 input: 0 manual, 1 calculated, 2 imported.
        /// </summary>
        public static int inputTypeRSW1 { get; set; }
        public static bool printAllPagesRSV1 { get; set; }
        /// <summary>
        /// Choices of "База для начисления" in RSW-1 section 2.4; null gives the built-in list.
        /// </summary>
        public static List<FilledBaseItem> FilledBaseArr { get; set; }

        private static List<RaschetPeriodContainer> _rp, _rp2010_2013, _rp2017, _rp1996_2009;

        /// <summary>
        /// Periods from 2014 on (codes 3, 6, 9 and 0 for the year).
        /// </summary>
        public static List<RaschetPeriodContainer> RaschetPeriodInternal { get { LoadPeriods(); return _rp ?? new List<RaschetPeriodContainer>(); } set { _rp = value; } }
        /// <summary>
        /// Quarters of 2010-2013 (codes 1-4).
        /// </summary>
        public static List<RaschetPeriodContainer> RaschetPeriodInternal2010_2013 { get { LoadPeriods(); return _rp2010_2013 ?? new List<RaschetPeriodContainer>(); } set { _rp2010_2013 = value; } }
        /// <summary>
        /// Years from 2017 on (code 0), the periods of SZV-STAJ and SZV-KORR.
        /// </summary>
        public static List<RaschetPeriodContainer> RaschetPeriodInternal2017 { get { LoadPeriods(); return _rp2017 ?? new List<RaschetPeriodContainer>(); } set { _rp2017 = value; } }
        /// <summary>
        /// Years 1996-2009 (code 0).
        /// </summary>
        public static List<RaschetPeriodContainer> RaschetPeriodInternal1996_2009 { get { LoadPeriods(); return _rp1996_2009 ?? new List<RaschetPeriodContainer>(); } set { _rp1996_2009 = value; } }

        /// <summary>
        /// Fills the kept state from the settings file.
        /// </summary>
        public static void Load()
        {
            var props = new Props();
            props.ReadXml();
            var f = props.Fields;
            InsID = f.InsID;
            DBActual = f.DBList.FirstOrDefault(x => x.actual);
            formParams = f.formParams;
            InsurerFolders = f.InsurerFolders;
            CurrentInsurerFolders = f.CurrentInsurerFolders;
            ecpcheck = f.ecpcheck;
            fixCurrentInsurer = f.fixCurrentInsurer;
            getInsurerFIOtoNewForm = f.getInsurerFIOtoNewForm;
            saveLastPackNum = f.saveLastPackNum;
            pathCheckPfr = f.pathCheckPfr;
            BU_Date = f.BU_Date;
            EFS_ID = f.EFS_ID;
            LastSelectedID = f.LastSelectedID;
            inputTypeRSW1 = f.inputTypeRSW1;
            printAllPagesRSV1 = f.printAllPagesRSV1;
        }

        /// <summary>
        /// Copies the run-time state into the settings read from the file. The switches of the
        /// Administration window are written there by that window itself.
        /// </summary>
        public static void Save(SettingsFields f)
        {
            f.InsID = InsID;
            f.formParams = formParams ?? new List<FormParams>();
            f.InsurerFolders = InsurerFolders ?? new List<InsurerFolder>();
            f.CurrentInsurerFolders = CurrentInsurerFolders ?? new InsurerFolder();
            f.BU_Date = BU_Date;
            f.EFS_ID = EFS_ID;
            f.LastSelectedID = LastSelectedID;
            f.inputTypeRSW1 = inputTypeRSW1;
            f.printAllPagesRSV1 = printAllPagesRSV1;
        }

        /// <summary>
        /// Reads the periods from the working database once. Without a database the lists are empty
        /// and the next call tries again.
        /// </summary>
        public static void LoadPeriods()
        {
            if (_rp != null && _rp2010_2013 != null && _rp2017 != null && _rp1996_2009 != null) return;
            List<RaschetPeriodContainer> all;
            try
            {
                using (var db = new pu6Entities())
                {
                    all = db.RaschetPeriod.AsEnumerable()
                        .Select(x => new RaschetPeriodContainer
                        {
                            Year = x.Year,
                            Kvartal = x.Kvartal ?? 0,
                            Name = x.Name,
                            DateBegin = x.DateBegin ?? new DateTime(x.Year, 1, 1),
                            DateEnd = x.DateEnd ?? new DateTime(x.Year, 12, 31)
                        }).OrderBy(x => x.Year).ThenBy(x => x.DateEnd).ToList();
                }
            }
            catch
            {
                return;
            }
            _rp ??= all.Where(x => x.Year >= 2014).ToList();
            _rp2010_2013 ??= all.Where(x => x.Year >= 2010 && x.Year <= 2013).ToList();
            _rp2017 ??= all.Where(x => x.Year >= 2017 && x.Kvartal == 0).ToList();
            _rp1996_2009 ??= all.Where(x => x.Year <= 2009).ToList();
        }
    }

    public class FilledBaseItem
    {
        public string id { get; set; }
        public string name { get; set; }
    }
}
