/*
 * Entity Framework context bound to the "SystemControllerEntities" connection string, exposing the
 * Displayname table.
 */
using System.Data.Entity;
using System.Data.Entity.Infrastructure;

namespace Evvovik.Plugin.System.Database
{
    public class SystemControllerEntities : DbContext
    {
        public SystemControllerEntities()
            : base("name=SystemControllerEntities")
        {
        }


        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here stops code-first model building, so the context can only work with a
            // model described by the connection string's metadata.
            throw new UnintentionalCodeFirstException();
        }

        public DbSet<Displayname> Displayname { get; set; }
    }
}
