/*
 * Entity Framework context for the discovery tables. Throwing UnintentionalCodeFirstException
 * stops EF from building a model from these classes, so the mapping must come from the metadata
 * named in the connection string.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Evvovik.Plugin.Discovery.Database
{
    public class DiscoveryControllerEntities : DbContext
    {
        public DiscoveryControllerEntities()
            : base("name=DiscoveryControllerEntities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<Discovery> Discovery { get; set; }
        public DbSet<Network> Network { get; set; }
    }
}
