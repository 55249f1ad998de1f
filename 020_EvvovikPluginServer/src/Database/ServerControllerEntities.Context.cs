/*
 * Entity Framework context over the Network table, which the server controllers use for reading
 * and writing the stored network settings.
 */
namespace Evvovik.Plugin.Server.Database
{
    using System.Data.Entity;
    using System.Data.Entity.Infrastructure;
    
    public class ServerControllerEntities : DbContext
    {
        /// <summary>
        /// Entity Framework resolves "name=" against a connection string of that name in the
        /// application configuration.
        /// </summary>
        public ServerControllerEntities()
            : base("name=ServerControllerEntities")
        {
        }
    
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Throwing here keeps Code First conventions from building the model, so the context
            // depends on the model the named connection string supplies.
            throw new UnintentionalCodeFirstException();
        }
    
        public DbSet<Network> Network { get; set; }
    }
}
