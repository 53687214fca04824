/*
 * Opens an Entity Framework Core context over a SQLite file whose path comes from the program's
 * XML settings. The parameterless constructor runs CreatePath, which takes the first settings
 * entry marked actual and falls back to Options.DBActual; the string constructor takes a path
 * directly. OnConfiguring then picks the Linux or Windows form of that path, falls back to
 * Database/pu6.db3 next to the executable or throws, and turns on lazy-loading proxies.
 * OnModelCreating declares optional relationships for several entities, and the DbSet properties
 * expose each table.
 */
using Microsoft.EntityFrameworkCore;
using System;
using System.IO;
using PU.Models;
using System.Collections.Generic;
using System.Linq;
using PU.Classes;
using System.ComponentModel.Design;
using System.Net.NetworkInformation;

namespace PU.Models
{
    /// <summary>
    /// Each instance resolves its path once at construction, so a database switch in the settings
    /// reaches only contexts created afterwards, unless the path fields are overwritten before
    /// first use.
    /// </summary>
    public class pu6Entities : DbContext
    {
        /// <summary>
        /// Settings entries, filled by both GetDb and CreatePath; it stays null on a context built
        /// with the string constructor.
        /// </summary>
        public List<DBEntry> dblist { get; set; }
        /// <summary>
        /// Connection string built in OnConfiguring; null until the context is first configured.
        /// </summary>
        public string db { get; set; }
        /// <summary>
        /// Same path as windowsPath with every backslash turned into a forward slash; OnConfiguring
        /// prefers it on Linux.
        /// </summary>
        public string linuxPath { get; set; }
        /// <summary>
        /// Path as written in the settings; OnConfiguring prefers it on every other system.
        /// </summary>
        public string windowsPath { get; set; }
        /// <summary>
        /// Settings reader shared by GetDb and CreatePath, each of which calls ReadXml before
        /// reading Fields.DBList.
        /// </summary>
        private PU.Classes.Props props = new PU.Classes.Props();

        public pu6Entities()
        {
            // Both path fields are settled here rather than in OnConfiguring, so they can still be
            // read or replaced before the first query.
            CreatePath();
        }

        /// <summary>
        /// A context over the given file instead of the one in the settings (making a new database).
        /// </summary>
        public pu6Entities(string path)
        {
            // Settings are not read, so dblist stays null and the Options fallback is never tried;
            // a null argument throws here on Replace.
            windowsPath = path;
            linuxPath = path.Replace(@"\", "/");
        }

        public string GetDb()
        {
            string mydb = "";
            if (mydb == "")
            {
                props.ReadXml();
                dblist = props.Fields.DBList;
                // The first entry flagged actual wins; with none flagged FirstOrDefault gives
                // null, so callers get null, not an empty string. Unlike CreatePath this leaves
                // windowsPath and linuxPath untouched.
                mydb = dblist.Where(x => x.actual).Select(x => x.path).FirstOrDefault();
            }
            return mydb;
        }

        /// <summary>
        /// Picks the database in priority order: a settings entry marked actual with a non-blank
        /// path, then Options.DBActual.path. When neither has text the fields keep their values,
        /// null on a new context, and OnConfiguring falls back to the bundled file.
        /// </summary>
        public void CreatePath()
        {
            props.ReadXml();
            dblist = props.Fields.DBList;
            // The null-conditional makes a missing list behave like having no actual entry instead
            // of throwing.
            var act = dblist?.Where(x => x.actual).FirstOrDefault();

            string winPath = null;
            // An actual entry whose path is blank does not count, so Options.DBActual is consulted
            // in that case too.
            if (act != null && !string.IsNullOrWhiteSpace(act.path))
                winPath = act.path;
            else if (!string.IsNullOrWhiteSpace(Options.DBActual?.path))
                winPath = Options.DBActual.path;

            // Example: C:\Data\pu6.db3 gives windowsPath C:\Data\pu6.db3 and linuxPath
            // C:/Data/pu6.db3; the Replace is textual only, so a drive letter stays in the Linux
            // form.
            if (!string.IsNullOrWhiteSpace(winPath))
            {
                windowsPath = winPath;
                linuxPath   = winPath.Replace(@"\", "/");
            }
        }

        /// <summary>
        /// EF Core calls this when the context is first used, not at construction, so the path
        /// fields must be final before the first query or Database call.
        /// </summary>
        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            string path = null;
            // Each branch falls back to the other field; that only matters when a caller sets one
            // property directly, because both constructors and CreatePath assign the two together.
            if (OperatingSystem.IsLinux())
                path = (linuxPath ?? windowsPath);
            else
                path = (windowsPath ?? linuxPath);

            // Blank path: try Database/pu6.db3 under the application folder. A missing or
            // zero-byte file is rejected, and the exception tells the user to pick or create a
            // database in the database manager.
            if (string.IsNullOrWhiteSpace(path))
            {
                var exeFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Database", "pu6.db3");
                if (File.Exists(exeFolder) && new FileInfo(exeFolder).Length > 0)
                    path = exeFolder;
                else
                    throw new InvalidOperationException(
                        "Рабочая база данных не выбрана или не найдена. " +
                        "Выберите или создайте базу данных в «Менеджере баз данных».");
            }

            // Foreign keys stay off: the forms store 0 for "none" in several key columns.
            db = @"Data Source=" + path + ";Foreign Keys=False";
            // The string is rebuilt on every call, but the provider is set only when the builder
            // has none yet, so options already configured elsewhere are kept.
            if (!optionsBuilder.IsConfigured)
            {
                // Lazy-loading proxies let virtual navigations such as OsobUslTruda.StajLgot load
                // on first access, which needs this context still alive and entity types with
                // virtual navigation properties.
                optionsBuilder.UseSqlite(db).UseLazyLoadingProxies();
            }
        }

        /// <summary>
        /// Maps the relationships below explicitly and leaves all other mapping to EF Core
        /// conventions. Each is marked optional, so a null key is a valid row rather than a missing
        /// required parent.
        /// </summary>
        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<FormsSZV_TD_2020_Staff_Events>(entity =>
            {
                // Both lookups use WithMany() with no argument, so DictionaryReasonFired and
                // DictionaryGPH carry no collection of events.
                entity.HasOne(e => e.DictionaryReasonFired).WithMany().HasForeignKey(e => e.PrichinaID).IsRequired(false);
                entity.HasOne(e => e.DictionaryGPH).WithMany().HasForeignKey(e => e.GPHID).IsRequired(false);
            });

            // Staff rows point at their FormsEFS_2023 parent through FormsEFS_2023_ID, and the
            // parent lists them in its FormsSZV_TD_2020_Staff collection.
            modelBuilder.Entity<FormsSZV_TD_2020_Staff>().HasOne(d => d.FormsEFS_2023).WithMany(e => e.FormsSZV_TD_2020_Staff).HasForeignKey(d => d.FormsEFS_2023_ID).IsRequired(false);

            // A FormsDSW_3 row may name a Department by DepartmentID; each Department lists its
            // rows in FormsDSW_3.
            modelBuilder.Entity<FormsDSW_3>(entity => { entity.HasOne(d => d.Department).WithMany(d => d.FormsDSW_3).HasForeignKey(d => d.DepartmentID).IsRequired(false); });

            // StajLgot refers to seven lookup types, each through its own nullable key and each
            // with a StajLgot collection on the other end.
            modelBuilder.Entity<StajLgot>().HasOne(d => d.Dolgn).WithMany(e => e.StajLgot).HasForeignKey(d => d.DolgnID).IsRequired(false);
            // The KodVred navigations and their keys have different names: KodVred_2 uses
            // KodVred_OsnID and KodVred_3 uses KodVred_DopID.
            modelBuilder.Entity<StajLgot>().HasOne(d => d.KodVred_2).WithMany(e => e.StajLgot).HasForeignKey(d => d.KodVred_OsnID).IsRequired(false);
            modelBuilder.Entity<StajLgot>().HasOne(d => d.KodVred_3).WithMany(e => e.StajLgot).HasForeignKey(d => d.KodVred_DopID).IsRequired(false);
            modelBuilder.Entity<StajLgot>().HasOne(d => d.TerrUsl).WithMany(e => e.StajLgot).HasForeignKey(d => d.TerrUslID).IsRequired(false);
            // This is the link behind OsobUslTruda.StajLgot; OsobUslTrudaID may be null.
            modelBuilder.Entity<StajLgot>().HasOne(d => d.OsobUslTruda).WithMany(e => e.StajLgot).HasForeignKey(d => d.OsobUslTrudaID).IsRequired(false);
            modelBuilder.Entity<StajLgot>().HasOne(d => d.Dolgn).WithMany(e => e.StajLgot).HasForeignKey(d => d.DolgnID).IsRequired(false);
            // IschislStrahStajOsn and IschislStrahStajDop are separate types, each with its own
            // StajLgot inverse and its own key.
            modelBuilder.Entity<StajLgot>().HasOne(d => d.IschislStrahStajOsn).WithMany(e => e.StajLgot).HasForeignKey(d => d.IschislStrahStajOsnID).IsRequired(false);
            modelBuilder.Entity<StajLgot>().HasOne(d => d.IschislStrahStajDop).WithMany(e => e.StajLgot).HasForeignKey(d => d.IschislStrahStajDopID).IsRequired(false);
        }


        /// <summary>
        /// Each set below maps one entity type to a table named, by EF Core convention, after the
        /// property.
        /// </summary>
        public virtual DbSet<PU.Models.BackupDB_Info> BackupDB_Info { get; set; }
        public virtual DbSet<PU.Models.CodeBaseRW3_2015> CodeBaseRW3_2015 { get; set; }
        public virtual DbSet<PU.Models.Department> Department { get; set; }
        public virtual DbSet<PU.Models.DocumentTypes> DocumentTypes { get; set; }
        public virtual DbSet<PU.Models.Dolgn> Dolgn { get; set; }
        public virtual DbSet<PU.Models.DopTariff> DopTariff { get; set; }
        public virtual DbSet<PU.Models.FormsADW_1> FormsADW_1 { get; set; }
        public virtual DbSet<PU.Models.FormsADW_2> FormsADW_2 { get; set; }
        public virtual DbSet<PU.Models.FormsADW_3> FormsADW_3 { get; set; }
        public virtual DbSet<PU.Models.FormsDSW_3> FormsDSW_3 { get; set; }
        public virtual DbSet<PU.Models.FormsDSW_3_Staff> FormsDSW_3_Staff { get; set; }
        public virtual DbSet<PU.Models.FormsODV_1_4_2017> FormsODV_1_4_2017 { get; set; }
        public virtual DbSet<PU.Models.FormsRSW> FormsRSW { get; set; }
        public virtual DbSet<PU.Models.FormsRSW2014_1_1> FormsRSW2014_1_1 { get; set; }
        public virtual DbSet<PU.Models.FormsRSW2014_1_Razd_2_1> FormsRSW2014_1_Razd_2_1 { get; set; }
        public virtual DbSet<PU.Models.FormsRSW2014_1_Razd_2_4> FormsRSW2014_1_Razd_2_4 { get; set; }
        public virtual DbSet<PU.Models.FormsRSW2014_1_Razd_2_5_1> FormsRSW2014_1_Razd_2_5_1 { get; set; }
        public virtual DbSet<PU.Models.FormsRSW2014_1_Razd_2_5_2> FormsRSW2014_1_Razd_2_5_2 { get; set; }
        public virtual DbSet<PU.Models.FormsRSW2014_1_Razd_3_4> FormsRSW2014_1_Razd_3_4 { get; set; }
        public virtual DbSet<PU.Models.FormsRSW2014_1_Razd_4> FormsRSW2014_1_Razd_4 { get; set; }
        public virtual DbSet<PU.Models.FormsRSW2014_1_Razd_5> FormsRSW2014_1_Razd_5 { get; set; }
        public virtual DbSet<PU.Models.FormsRSW2014_1_Razd_6_1> FormsRSW2014_1_Razd_6_1 { get; set; }
        public virtual DbSet<PU.Models.FormsRSW2014_1_Razd_6_4> FormsRSW2014_1_Razd_6_4 { get; set; }
        public virtual DbSet<PU.Models.FormsRSW2014_1_Razd_6_6> FormsRSW2014_1_Razd_6_6 { get; set; }
        public virtual DbSet<PU.Models.FormsRSW2014_1_Razd_6_7> FormsRSW2014_1_Razd_6_7 { get; set; }
        public virtual DbSet<PU.Models.FormsRSW2014_2_1> FormsRSW2014_2_1 { get; set; }
        public virtual DbSet<PU.Models.FormsRSW2014_2_2> FormsRSW2014_2_2 { get; set; }
        public virtual DbSet<PU.Models.FormsRSW2014_2_3> FormsRSW2014_2_3 { get; set; }
        public virtual DbSet<PU.Models.FormsRW3_2015> FormsRW3_2015 { get; set; }
        public virtual DbSet<PU.Models.FormsRW3_2015_Razd_3> FormsRW3_2015_Razd_3 { get; set; }
        public virtual DbSet<PU.Models.FormsSPW2> FormsSPW2 { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_6> FormsSZV_6 { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_6_4> FormsSZV_6_4 { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_ISH_4_2017> FormsSZV_ISH_4_2017 { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_ISH_7_2017> FormsSZV_ISH_7_2017 { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_KORR_4_2017> FormsSZV_KORR_4_2017 { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_KORR_5_2017> FormsSZV_KORR_5_2017 { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_M_2016> FormsSZV_M_2016 { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_M_2016_Staff> FormsSZV_M_2016_Staff { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_STAJ_4_2017> FormsSZV_STAJ_4_2017 { get; set; }
        public virtual DbSet<PU.Models.Insurer> Insurer { get; set; }
        public virtual DbSet<PU.Models.IschislStrahStajDop> IschislStrahStajDop { get; set; }
        public virtual DbSet<PU.Models.IschislStrahStajOsn> IschislStrahStajOsn { get; set; }
        public virtual DbSet<PU.Models.KodVred_1> KodVred_1 { get; set; }
        public virtual DbSet<PU.Models.KodVred_2> KodVred_2 { get; set; }
        public virtual DbSet<PU.Models.KodVred_3> KodVred_3 { get; set; }
        /// <summary>
        /// MROT rows: year, name and the two decimal amounts of the MROT model.
        /// </summary>
        public virtual DbSet<PU.Models.MROT> MROT { get; set; }
        /// <summary>
        /// Rows here expose StajLgot lazily through the relationship mapped in OnModelCreating.
        /// </summary>
        public virtual DbSet<PU.Models.OsobUslTruda> OsobUslTruda { get; set; }
        public virtual DbSet<PU.Models.PlatCategory> PlatCategory { get; set; }
        public virtual DbSet<PU.Models.PlatCategoryRaschPer> PlatCategoryRaschPer { get; set; }
        public virtual DbSet<PU.Models.RaschetPeriod> RaschetPeriod { get; set; }
        public virtual DbSet<PU.Models.SpecOcenkaUslTruda> SpecOcenkaUslTruda { get; set; }
        public virtual DbSet<PU.Models.SpecOcenkaUslTrudaDopTariff> SpecOcenkaUslTrudaDopTariff { get; set; }
        public virtual DbSet<PU.Models.StaffDateWork> StaffDateWork { get; set; }
        public virtual DbSet<PU.Models.StaffInfo> StaffInfo { get; set; }
        public virtual DbSet<PU.Models.StajLgot> StajLgot { get; set; }
        public virtual DbSet<PU.Models.TariffCode> TariffCode { get; set; }
        public virtual DbSet<PU.Models.TariffCodePlatCat> TariffCodePlatCat { get; set; }
        public virtual DbSet<PU.Models.TariffPlat> TariffPlat { get; set; }
        public virtual DbSet<PU.Models.TerrUsl> TerrUsl { get; set; }
        public virtual DbSet<PU.Models.TypeInfo> TypeInfo { get; set; }
        /// <summary>
        /// Users is the only set whose type is qualified with a namespace other than PU.Models.
        /// </summary>
        public virtual DbSet<PU.UserAccess.Users> Users { get; set; }
        public virtual DbSet<PU.Models.UsersActivity> UsersActivity { get; set; }
        public virtual DbSet<PU.Models.UslDosrNazn> UslDosrNazn { get; set; }
        public virtual DbSet<PU.Models.UslDosrNaznEdIzm> UslDosrNaznEdIzm { get; set; }
        public virtual DbSet<PU.Models.VidTrudDeyat> VidTrudDeyat { get; set; }
        public virtual DbSet<PU.Models.ZAGS_Born> ZAGS_Born { get; set; }
        public virtual DbSet<PU.Models.ZAGS_Death> ZAGS_Death { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_STAJ_2017> FormsSZV_STAJ_2017 { get; set; }
        public virtual DbSet<PU.Models.StajOsn> StajOsn { get; set; }
        public virtual DbSet<PU.Models.FormsODV_1_5_2017_OUT> FormsODV_1_5_2017_OUT { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_KORR_2017> FormsSZV_KORR_2017 { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_ISH_2017> FormsSZV_ISH_2017 { get; set; }
        public virtual DbSet<PU.Models.FormsPredPens_Zapros> FormsPredPens_Zapros { get; set; }
        public virtual DbSet<PU.Models.FormsPredPens_Zapros_Staff> FormsPredPens_Zapros_Staff { get; set; }
        public virtual DbSet<PU.Models.FormsODV_1_5_2017> FormsODV_1_5_2017 { get; set; }
        public virtual DbSet<PU.Models.FormsODV_1_2017> FormsODV_1_2017 { get; set; }
        /// <summary>
        /// Staff rows reach their FormsEFS_2023 parent through the optional key mapped in
        /// OnModelCreating.
        /// </summary>
        public virtual DbSet<PU.Models.FormsSZV_TD_2020_Staff> FormsSZV_TD_2020_Staff { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_TD_2020_TypesOfEvents> FormsSZV_TD_2020_TypesOfEvents { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_TD_2020_Staff_AnnuledEvents> FormsSZV_TD_2020_Staff_AnnuledEvents { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_TD_2020> FormsSZV_TD_2020 { get; set; }
        /// <summary>
        /// Events carry optional DictionaryReasonFired and DictionaryGPH links through PrichinaID
        /// and GPHID.
        /// </summary>
        public virtual DbSet<PU.Models.FormsSZV_TD_2020_Staff_Events> FormsSZV_TD_2020_Staff_Events { get; set; }
        public virtual DbSet<PU.Models.Staff> Staff { get; set; }
        /// <summary>
        /// OKZ code list with a check number per code.
        /// </summary>
        public virtual DbSet<PU.Models.OKZ> OKZ { get; set; }
        public virtual DbSet<PU.Models.DictionaryReasonFired> DictionaryReasonFired { get; set; }
        public virtual DbSet<PU.Models.DictionaryOrgType> DictionaryOrgType { get; set; }
        public virtual DbSet<PU.Models.DictionaryPost> DictionaryPost { get; set; }
        public virtual DbSet<PU.Models.DictionaryCategory> DictionaryCategory { get; set; }
        public virtual DbSet<PU.Models.DictionaryZvUch> DictionaryZvUch { get; set; }
        public virtual DbSet<PU.Models.DictionaryZvPoch> DictionaryZvPoch { get; set; }
        public virtual DbSet<PU.Models.DictionaryKY> DictionaryKY { get; set; }
        public virtual DbSet<PU.Models.DictionaryViplati> DictionaryViplati { get; set; }
        public virtual DbSet<PU.Models.DictionaryDealType> DictionaryDealType { get; set; }
        public virtual DbSet<PU.Models.DictionaryDealTime> DictionaryDealTime { get; set; }
        public virtual DbSet<PU.Models.DictionaryAttestat> DictionaryAttestat { get; set; }
        public virtual DbSet<PU.Models.DictionarySpecCh> DictionarySpecCh { get; set; }
        public virtual DbSet<PU.Models.DictionarySysOpl> DictionarySysOpl { get; set; }
        public virtual DbSet<PU.Models.DictionarySOUZ> DictionarySOUZ { get; set; }
        public virtual DbSet<PU.Models.DictionaryOBType> DictionaryOBType { get; set; }
        public virtual DbSet<PU.Models.DictionaryKvartal> DictionaryKvartal { get; set; }
        public virtual DbSet<PU.Models.DictionaryStatusZL> DictionaryStatusZL { get; set; }
        public virtual DbSet<PU.Models.DictionaryGPH> DictionaryGPH { get; set; }
        public virtual DbSet<PU.Models.Countries> Countries { get; set; }
        public virtual DbSet<PU.Models.FormsZP_Razd_1> FormsZP_Razd_1 { get; set; }
        public virtual DbSet<PU.Models.FormsZP_Razd_1_Staff> FormsZP_Razd_1_Staff { get; set; }
        public virtual DbSet<PU.Models.FormsZP_Razd_1_ZP> FormsZP_Razd_1_ZP { get; set; }
        public virtual DbSet<PU.Models.FormsZP_Razd_1_ZP_zvan> FormsZP_Razd_1_ZP_zvan { get; set; }
        public virtual DbSet<PU.Models.FormsZP_Razd_1_ZP_vipl> FormsZP_Razd_1_ZP_vipl { get; set; }
        public virtual DbSet<PU.Models.FormsZP_Razd_1_ZP_schr> FormsZP_Razd_1_ZP_schr { get; set; }
        public virtual DbSet<PU.Models.FormsZP_Razd_1_ZP_souz> FormsZP_Razd_1_ZP_souz { get; set; }
        public virtual DbSet<PU.Models.FormsOSS_2023> FormsOSS_2023 { get; set; }
        public virtual DbSet<PU.Models.FormsOSS_2023_VED> FormsOSS_2023_VED { get; set; }
        public virtual DbSet<PU.Models.FormsOSS_2023_ISV> FormsOSS_2023_ISV { get; set; }
        /// <summary>
        /// Written without a namespace; it resolves through PU.Models or one of the imported
        /// namespaces.
        /// </summary>
        public virtual DbSet<FormsOSS_2023_RPO> FormsOSS_2023_RPO { get; set; }
        public virtual DbSet<PU.Models.FormsEFS_2023> FormsEFS_2023 { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_STAJ_2023> FormsSZV_STAJ_2023 { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_STAJ_2023_StajOsn> FormsSZV_STAJ_2023_StajOsn { get; set; }
        public virtual DbSet<PU.Models.FormsSZV_STAJ_2023_StajLgot> FormsSZV_STAJ_2023_StajLgot { get; set; }
        public virtual DbSet<PU.Models.FormsDNP_2023> FormsDNP_2023 { get; set; }
        public virtual DbSet<PU.Models.FormsDNP_2023_OSN> FormsDNP_2023_OSN { get; set; }
        public virtual DbSet<PU.Models.FormsDNP_2023_OUT> FormsDNP_2023_OUT { get; set; }
        public virtual DbSet<DictionaryOKWED> DictionaryOKWED { get; set; }
        public virtual DbSet<FormsDSW_2023> FormsDSW_2023 { get; set; }
        public virtual DbSet<FormsDSW_2023_Staff> FormsDSW_2023_Staff { get; set; }
        public virtual DbSet<FormsSZV_DSO> FormsSZV_DSO { get; set; }
        public virtual DbSet<FormsSZV_DSO_Staff> FormsSZV_DSO_Staff { get; set; }
        public virtual DbSet<FormsSZV_DSO_Dsol> FormsSZV_DSO_Dsol { get; set; }
        public virtual DbSet<FormsSZV_DSO_Dsoy> FormsSZV_DSO_Dsoy { get; set; }
        /// <summary>
        /// Like the other unqualified sets from DictionaryOKWED down, this type resolves through
        /// the file's namespace and usings.
        /// </summary>
        public virtual DbSet<DictionaryCategoryIP> DictionaryCategoryIP { get; set; }
    }
}
