/*
 * Database-first Entity Framework context whose connection string and model come from the named
 * LauncherControllerEntities entry. It exposes the four tables as sets.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Evvovik.Launcher.Plugin.CerecService.Database
{
    public class LauncherControllerEntities : DbContext
    {
        public LauncherControllerEntities()
            : base("name=LauncherControllerEntities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here stops the context from building a Code First model when the connection
            // string supplies no mapping.
            throw new UnintentionalCodeFirstException();
        }

        public DbSet<Config> Config { get; set; }
        public DbSet<Configuration> Configuration { get; set; }
        public DbSet<Plugin> Plugin { get; set; }
        public DbSet<Service> Service { get; set; }
    }
}
