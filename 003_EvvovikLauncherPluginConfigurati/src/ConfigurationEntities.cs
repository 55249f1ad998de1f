/*
 * Entity Framework database-first context for the two configuration tables. Its model and
 * connection come from the ConfigurationEntities connection string.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Evvovik.Launcher.Plugin.Configuration
{
    public class ConfigurationEntities : DbContext
    {
        public ConfigurationEntities()
            : base("name=ConfigurationEntities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Refuses to build the model from code, so the mapping must come from the connection
            // string's model metadata.
            throw new UnintentionalCodeFirstException();
        }

        public DbSet<LauncherConfiguration> LauncherConfigurations { get; set; }
        public DbSet<ServerConfiguration> ServerConfigurations { get; set; }
    }
}
