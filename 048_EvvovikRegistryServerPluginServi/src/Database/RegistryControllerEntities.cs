/*
 * Entity Framework context over the client, config, item and link tables, connecting through the
 * connection string named RegistryControllerEntities in the application configuration.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Evvovik.Registry.Server.Plugin.ServiceRegistry.Database
{
    public class RegistryControllerEntities : DbContext
    {
        public RegistryControllerEntities()
            : base("name=RegistryControllerEntities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here blocks Code First model building, so the model must come from the
            // mapping that this connection string names.
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<Client> Client { get; set; }
        public DbSet<Config> Config { get; set; }
        public DbSet<Item> Item { get; set; }
        public DbSet<Link> Link { get; set; }
    }
}
