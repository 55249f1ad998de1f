/*
 * Entity Framework database-first context for the discovery and network tables. Its connection
 * string is looked up by name, and the model comes from the mapping, not from code.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Evvovik.Plugin.Discovery.Database
{
    internal class DiscoveryControllerEntities : DbContext
    {
        public DiscoveryControllerEntities()
            : base("name=DiscoveryControllerEntities")
        {
        }

        /// <summary>
        /// Throwing here stops Entity Framework from building a code-first model, so the configured
        /// mapping must describe both sets.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            throw new UnintentionalCodeFirstException();
        }

        public DbSet<Discovery> Discovery { get; set; }
        public DbSet<Network> Network { get; set; }
    }
}
