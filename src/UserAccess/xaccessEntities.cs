/*
 * Opens the users database at a given path, building it first when the file is missing or empty:
 * the schema from the model, then the default roles and the administrator user with a hashed
 * password. The constructor does this before returning, so every query made afterwards finds the
 * tables and seed rows. Connections use SQLite with foreign keys off and lazy-loading proxies.
 */
using System;
using System.IO;
using System.Linq;
using Microsoft.EntityFrameworkCore;
using PU.Classes;

namespace PU.UserAccess
{
    /// <summary>
    /// Users database (xaccess.db3 in the settings folder): users, roles and the access tables.
    /// When the file is absent it is made with the three roles and the user the login form names,
    /// Администратор with password 111.
    /// </summary>
    public class xaccessEntities : DbContext
    {
        public static string DefaultPath => Path.Combine(Props.DataFolder, "xaccess.db3");

        private readonly string path;

        public xaccessEntities() : this(DefaultPath)
        {
        }

        public xaccessEntities(string path)
        {
            // The path must be set before Create runs, because OnConfiguring reads it the first
            // time Database is used.
            this.path = path;
            // A zero-length file is treated like a missing one and seeded.
            if (!File.Exists(path) || new FileInfo(path).Length == 0)
                Create();
        }

        private void Create()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            Database.EnsureCreated();
            // The Any checks stop seeding from adding duplicate rows to tables that already hold
            // data.
            if (!Roles.Any())
            {
                Roles.Add(new Roles { ID = 1, Name = "Администратор" });
                Roles.Add(new Roles { ID = 2, Name = "Менеджер" });
                Roles.Add(new Roles { ID = 3, Name = "Пользователь" });
            }
            if (!Users.Any())
                Users.Add(new Users { Name = "Администратор", Login = "Администратор", Password = PasswordHash.Hash("111"), RoleID = 1, SysAdmin = 1, DateCreate = DateTime.Now, Counter = 0 });
            SaveChanges();
            // Detaching the seeded rows means later queries on this context load them from the
            // file instead of returning the tracked instances.
            ChangeTracker.Clear();
        }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Options passed in from outside take precedence, and the path is then ignored.
            if (!optionsBuilder.IsConfigured)
                optionsBuilder.UseSqlite("Data Source=" + path + ";Foreign Keys=False").UseLazyLoadingProxies();
        }

        public virtual DbSet<Users> Users { get; set; }
        public virtual DbSet<Roles> Roles { get; set; }
        public virtual DbSet<Activity> Activity { get; set; }
        public virtual DbSet<AccessCategory> AccessCategory { get; set; }
        public virtual DbSet<AccessLevel> AccessLevel { get; set; }
        public virtual DbSet<AccessObject> AccessObject { get; set; }
        public virtual DbSet<Forms> Forms { get; set; }
        public virtual DbSet<FormsToObjects> FormsToObjects { get; set; }
        public virtual DbSet<UsersAccessLevelToObjects> UsersAccessLevelToObjects { get; set; }
    }
}
