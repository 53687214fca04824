/*
 * Entity Framework Core context over a SQLite file with seven tables of address data. Every entity
 * is a flat row of string columns keyed by a numeric ID, with no navigations between them. The
 * default constructor uses Props.DataFolder, and the other constructor takes any path.
 */
using System;
using System.IO;
using Microsoft.EntityFrameworkCore;
using PU.Classes;

namespace PU.Models
{
    /// <summary>
    /// Address base (KLADR), filled by the KLADR import from the *.DBF files; pukladr.db3 in the
    /// settings folder, made empty when absent. The DBF column INDEX is stored as INDEX_.
    /// </summary>
    public class pukladr : DbContext
    {
        public static string DefaultPath => Path.Combine(Props.DataFolder, "pukladr.db3");

        private readonly string path;

        public pukladr() : this(DefaultPath)
        {
        }

        public pukladr(string path)
        {
            // path is assigned before EnsureCreated, which runs OnConfiguring and reads it.
            this.path = path;
            // The folder is created first because SQLite cannot create a file inside a missing
            // directory; EnsureCreated then builds every table.
            if (!File.Exists(path) || new FileInfo(path).Length == 0)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                Database.EnsureCreated();
            }
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Unlike the other contexts, this one sets no lazy loading proxies and no foreign key
            // option; none of these entities has a navigation to load.
            if (!optionsBuilder.IsConfigured)
                optionsBuilder.UseSqlite("Data Source=" + path);
        }

        public virtual DbSet<KLADR> KLADR { get; set; }
        public virtual DbSet<STREET> STREET { get; set; }
        public virtual DbSet<DOMA> DOMA { get; set; }
        public virtual DbSet<FLAT> FLAT { get; set; }
        public virtual DbSet<SOCRBASE> SOCRBASE { get; set; }
        public virtual DbSet<ALTNAMES> ALTNAMES { get; set; }
        public virtual DbSet<NAMEMAP> NAMEMAP { get; set; }
    }

    /// <summary>
    /// KLADR, STREET and DOMA rows share the CODE, INDEX_, GNINMB, UNO and OCATD text columns; only
    /// KLADR adds STATUS and only DOMA adds KORP.
    /// </summary>
    public class KLADR
    {
        public long ID { get; set; }
        public string NAME { get; set; }
        public string SOCR { get; set; }
        public string CODE { get; set; }
        public string INDEX_ { get; set; }
        public string GNINMB { get; set; }
        public string UNO { get; set; }
        public string OCATD { get; set; }
        public string STATUS { get; set; }
    }

    public class STREET
    {
        public long ID { get; set; }
        public string NAME { get; set; }
        public string SOCR { get; set; }
        public string CODE { get; set; }
        public string INDEX_ { get; set; }
        public string GNINMB { get; set; }
        public string UNO { get; set; }
        public string OCATD { get; set; }
    }

    public class DOMA
    {
        public long ID { get; set; }
        public string NAME { get; set; }
        public string KORP { get; set; }
        public string SOCR { get; set; }
        public string CODE { get; set; }
        public string INDEX_ { get; set; }
        public string GNINMB { get; set; }
        public string UNO { get; set; }
        public string OCATD { get; set; }
    }

    /// <summary>
    /// FLAT keeps NP and a CODE but has no SOCR or OCATD column.
    /// </summary>
    public class FLAT
    {
        public long ID { get; set; }
        public string CODE { get; set; }
        public string NP { get; set; }
        public string GNINMB { get; set; }
        public string NAME { get; set; }
        public string INDEX_ { get; set; }
        public string UNO { get; set; }
    }

    /// <summary>
    /// Every column below is stored as text, including LEVEL, so comparisons on it are string
    /// comparisons: "10" sorts before "2".
    /// </summary>
    public class SOCRBASE
    {
        public long ID { get; set; }
        public string LEVEL { get; set; }
        public string SCNAME { get; set; }
        public string SOCRNAME { get; set; }
        public string KOD_T_ST { get; set; }
    }

    public class ALTNAMES
    {
        public long ID { get; set; }
        /// <summary>
        /// OLDCODE and NEWCODE are stored as text pairs with a LEVEL, and no key links them to the
        /// KLADR rows.
        /// </summary>
        public string OLDCODE { get; set; }
        public string NEWCODE { get; set; }
        public string LEVEL { get; set; }
    }

    public class NAMEMAP
    {
        public long ID { get; set; }
        public string CODE { get; set; }
        public string NAME { get; set; }
        public string SHNAME { get; set; }
        public string SCNAME { get; set; }
    }
}
