/*
 * Holds the path given to the constructor and builds an Entity Framework Core SQLite connection
 * from it in OnConfiguring. xmlInfo is the parent entity; StaffList and rsw2014 rows point at it
 * through nullable keys and are reached by lazy loading.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using System.IO;
using Microsoft.EntityFrameworkCore;

namespace PU.Models
{
    /// <summary>
    /// Scratch database of the RSW-1 2014 packs (pfrXML.db3 beside the program): the packs made, their
    /// staff lists and section 2.5 sums. It is made when absent; MethodsNonStatic.createXmlDB remakes it.
    /// </summary>
    public class pfrXMLEntities : DbContext
    {
        /// <summary>
        /// AppContext.BaseDirectory is the folder of the running application, so the default file
        /// sits with the program.
        /// </summary>
        public static string DefaultPath => Path.Combine(AppContext.BaseDirectory, "pfrXML.db3");

        private readonly string path;

        public pfrXMLEntities() : this(DefaultPath)
        {
        }

        public pfrXMLEntities(string path)
        {
            // path must be set before EnsureCreated runs, because that call runs OnConfiguring,
            // which reads it.
            this.path = path;
            // A missing or zero-length file gets the full schema; an existing non-empty file is
            // opened unchanged.
            if (!File.Exists(path) || new FileInfo(path).Length == 0)
                Database.EnsureCreated();
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Foreign Keys=False leaves SQLite's key checks off for this connection, and lazy
            // loading proxies depend on the navigations below being virtual.
            if (!optionsBuilder.IsConfigured)
                optionsBuilder.UseSqlite("Data Source=" + path + ";Foreign Keys=False").UseLazyLoadingProxies();
        }

        public virtual DbSet<xmlInfo> xmlInfo { get; set; }
        public virtual DbSet<StaffList> StaffList { get; set; }
        public virtual DbSet<rsw2014> rsw2014 { get; set; }
        public virtual DbSet<xmlFile> xmlFile { get; set; }
    }

    /// <summary>
    /// One pack (XML file) made for an insurer and period.
    /// </summary>
    public class xmlInfo
    {
        /// <summary>
        /// Both child collections start empty so a new pack can collect rows before it is saved.
        /// </summary>
        public xmlInfo()
        {
            StaffList = new HashSet<StaffList>();
            rsw2014 = new HashSet<rsw2014>();
        }

        public long ID { get; set; }
        /// <summary>
        /// ParentID and SourceID are plain nullable numbers; no navigation is declared for either.
        /// </summary>
        public long? ParentID { get; set; }
        public long? InsurerID { get; set; }
        public string FormatType { get; set; }
        public string DocType { get; set; }
        public long? SourceID { get; set; }
        public int? Num { get; set; }
        public int? CountDoc { get; set; }
        public int? CountStaff { get; set; }
        public short? Year { get; set; }
        public byte? Quarter { get; set; }
        public short? YearKorr { get; set; }
        public byte? QuarterKorr { get; set; }
        public DateTime? DateCreate { get; set; }
        public string FileName { get; set; }
        public Guid UniqGUID { get; set; }

        public virtual ICollection<StaffList> StaffList { get; set; }
        public virtual ICollection<rsw2014> rsw2014 { get; set; }
    }

    /// <summary>
    /// A staff member in a pack.
    /// </summary>
    public class StaffList
    {
        public long ID { get; set; }
        public long? XmlInfoID { get; set; }
        public int? Num { get; set; }
        public string FIO { get; set; }
        public long? StaffID { get; set; }
        public string InsuranceNum { get; set; }
        public string InfoType { get; set; }
        /// <summary>
        /// FormsRSW_6_1_ID is a plain nullable number with no navigation in this context.
        /// </summary>
        public long? FormsRSW_6_1_ID { get; set; }
        public DateTime? DateCreate { get; set; }

        [ForeignKey("XmlInfoID")]
        public virtual xmlInfo xmlInfo { get; set; }
    }

    /// <summary>
    /// RSW-1 2014 section 2.5 sums of a pack.
    /// </summary>
    public class rsw2014
    {
        public long ID { get; set; }
        /// <summary>
        /// The underscore in xmlInfo_ID does not match Entity Framework's naming convention, so the
        /// attribute below names this key explicitly.
        /// </summary>
        public long? xmlInfo_ID { get; set; }
        public decimal? RSW_2_5_1_2 { get; set; }
        public decimal? RSW_2_5_1_3 { get; set; }
        public decimal? RSW_2_5_2_4 { get; set; }
        public decimal? RSW_2_5_2_5 { get; set; }
        public decimal? RSW_2_5_2_6 { get; set; }

        [ForeignKey("xmlInfo_ID")]
        public virtual xmlInfo xmlInfo { get; set; }
    }
}
