/*
 * Entity Framework database-first context over the Config and Plugin tables, reading the
 * connection string named ApiControllerEntities. OnModelCreating throws, so the model must come
 * from that string's mapping metadata.
 */
namespace Evvovik.Registry.Server.Plugin.Api.Database
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;

    public class ApiControllerEntities : DbContext
    {
        public ApiControllerEntities()
            : base("name=ApiControllerEntities")
        {
        }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    

        public DbSet<Config> Config { get; set; }
        public DbSet<Plugin> Plugin { get; set; }
    }
}
