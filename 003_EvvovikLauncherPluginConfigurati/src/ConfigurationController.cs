/*
 * Serves the stored server configuration over authorized HTTP routes under
 * api/configuration/server. GET reads a ServerConfiguration row and POST writes a posted one back.
 * Each request opens and disposes its own ConfigurationEntities context, so calls share no state.
 * Any failure is logged by message only and then rethrown.
 */
using System;
using System.Linq;
using System.Web.Http;
using Evvovik.Framework.Plugin;

namespace Evvovik.Launcher.Plugin.Configuration
{
    [System.Web.Http.Authorize]
    [RoutePrefix("api")]
    public class ConfigurationController : WebServiceBaseController
    {
        #region constructor and init

        private const string Route = "configuration";

        public ConfigurationController()
            : base(false)
        {
        }

         /// <summary>
         /// GetType returns the runtime type, so a subclass would report its own name and assembly
         /// version here.
         /// </summary>
         protected override void LoadConfig()
         {
             Type type = GetType();
             Name = type.Name;
             VersionNumber = AssemblyVersion(type);
         }
        #endregion

        [Route(Route + "/server")]
        [HttpGet]
        public ServerConfiguration GetServerConfiguration()
        {
            try
            {
                using (var ctx = new ConfigurationEntities())
                {
                    // Returns null on an empty table. There is no ordering, so with several rows
                    // the database decides which one comes back.
                    var config = ctx.ServerConfigurations.FirstOrDefault();
                    return config;
                }
            }
            catch (Exception exception)
            {

                WebApiHelper.Logger.Fatal(exception.Message);
                // A bare throw keeps the original stack trace for the caller.
                throw;
            }
        }

        [Route(Route + "/server")]
        [HttpPost]
        public void SaveServerConfiguration(ServerConfiguration config)
        {
            try
            {
                using (var ctx = new ConfigurationEntities())
                {
                    // The entity is attached as Modified without being loaded first, so
                    // SaveChanges updates every column of the row whose Id matches. If no row has
                    // that Id, the update affects zero rows and EF throws a concurrency exception.
                    ctx.Entry(config).State = System.Data.Entity.EntityState.Modified;
                    ctx.SaveChanges();
                }
            }
            catch (Exception exception)
            {

                WebApiHelper.Logger.Fatal(exception.Message);
                throw;
            }
        }

    }

}
