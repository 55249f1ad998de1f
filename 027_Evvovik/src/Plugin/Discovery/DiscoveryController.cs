/*
 * Web API controller that reads and updates the multicast discovery address and port. It keeps the
 * values in SessionData, loads them once per process from the first Discovery row, and serves them
 * through the routes "api/system/discovery" with GET and PUT. A PUT writes to that single row,
 * inserting it when the table is empty.
 */
using System;
using System.Linq;
using System.Web.Http;
using Evvovik.Framework.Plugin;
using Evvovik.Framework.Plugin.Data;
using Evvovik.Plugin.Discovery.Database;

namespace Evvovik.Plugin.Discovery
{
    [RoutePrefix("api")]
    internal class DiscoveryController : WebServiceBaseController
    {
        private const string Route = "system";

        /// <summary>
        /// Static, so the database is read only once for all controller instances; it is set only
        /// after a load without errors.
        /// </summary>
        private static bool _isLoaded;

        public DiscoveryController() : base(false)
        {
            // Defaults are written only until a load succeeds, so stored values are not
            // overwritten by later requests.
            if (_isLoaded) return;
            SessionData.MulticastAddress = "239.0.0.222";
            SessionData.MulticastPort = 2222;
            LoadConfig();
        }

        protected sealed override void LoadConfig()
        {
            if (_isLoaded) return;

            var type = GetType();
            Name = type.Name;
            VersionNumber = AssemblyVersion(type);

            try
            {
                using (var context = new DiscoveryControllerEntities())
                {
                    // Only the first row counts; without one, the defaults set in the constructor
                    // stay in place.
                    var discovery = context.Discovery.FirstOrDefault();
                    if (discovery != null)
                    {
                        SessionData.MulticastAddress = discovery.Ipaddress;
                        // Port is stored as a nullable long and narrowed to int with an unchecked
                        // cast.
                        if (discovery.Port != null)
                            SessionData.MulticastPort = (int) discovery.Port.Value;
                    }
                }
                _isLoaded = true;
            }
            catch (Exception e)
            {
                LoggerFactory.Fatal(e);
                // The exception is passed on after logging, and _isLoaded stays false, so the next
                // controller instance tries to load again.
                throw;
            }
        }

        [HttpGet]
        [Route(Route + "/discovery")]
        public ServerConfigurationDto GetConfiguration()
        {
            var model = new ServerConfigurationDto
            {
                IP = SessionData.MulticastAddress,
                Port = SessionData.MulticastPort
            };
            return model;
        }

        [HttpPut]
        [Route(Route + "/discovery")]
        public IHttpActionResult SaveConfiguration(ServerConfigurationDto model)
        {
            // Returns Ok without touching the database when both address and port already match
            // the values in memory.
            if (SessionData.MulticastAddress == model.IP &&
                SessionData.MulticastPort == model.Port) return Ok();
            try
            {
                using (var context = new DiscoveryControllerEntities())
                {
                    //only one discovery address is possible
                    var discovery = context.Discovery.FirstOrDefault();
                    // Inserts a row only when the table is empty; otherwise it updates the
                    // existing first row.
                    if (discovery == null)
                    {
                        discovery = new Database.Discovery()
                        {
                            Ipaddress = model.IP,
                            Port = model.Port
                        };
                        // SessionData changes before SaveChanges, so a save that throws still
                        // leaves the new values in memory.
                        SessionData.MulticastAddress = model.IP;
                        SessionData.MulticastPort = model.Port;
                        context.Entry(discovery).State = System.Data.Entity.EntityState.Added;
                    }
                    else
                    {
                        //update discovery to new values
                        discovery.Ipaddress = model.IP;
                        discovery.Port = model.Port;
                        SessionData.MulticastAddress = model.IP;
                        SessionData.MulticastPort = model.Port;
                        context.Entry(discovery).State = System.Data.Entity.EntityState.Modified;
                    }
                    // A single SaveChanges commits either the insert or the update.
                    context.SaveChanges();
                }
            }
            catch (Exception e)
            {
                LoggerFactory.Fatal(e);
                throw;
            }
            return Ok();
        }
    }
}
