using System;
using System.Linq;
using System.Web.Http;

using Evvovik.Framework.Plugin;
using Evvovik.Framework.Plugin.Data;
using Evvovik.Plugin.Discovery.Database;

namespace Evvovik.Plugin.Discovery
{
    [RoutePrefix("api")]
    public class DiscoveryController : WebServiceBaseController
    {
        private const string Route = "system";

        /// <summary>
        /// Static, so it is shared by every instance. It is set only after a successful load, so
        /// after a failed load the next instance tries again.
        /// </summary>
        private static bool _isLoaded;

        public DiscoveryController()
            : base(false)
        {
            if (_isLoaded)
            {
                return;
            }

            // initially load discovery configuration
            SessionData.MulticastAddress = "239.0.0.222";
            SessionData.MulticastPort = 2222;

            LoadConfig();
        }

        protected sealed override void LoadConfig()
        {
            if (_isLoaded)
            {
                return;
            }

            var controllerType = GetType();

            Name = controllerType.Name;
            VersionNumber = AssemblyVersion(controllerType);

            try {

                using (var dc = new DiscoveryControllerEntities())
                {
                    var config = dc.Discovery.FirstOrDefault();

                    if (config != null)
                    {
                        // A stored row replaces the address even when its Ipaddress is null; the
                        // port is replaced only when one is stored.
                        SessionData.MulticastAddress = config.Ipaddress;

                        if (config.Port != null)
                        {
                            SessionData.MulticastPort = (int)config.Port;
                        }
                    }
                }

                _isLoaded = true;
            }
            catch (Exception e) {
                LoggerFactory.Fatal(e);
                // Rethrowing leaves _isLoaded false, so construction fails and the next instance
                // retries the load.
                throw;
            }
        }

        /// <summary>
        /// Get configuration from database.
        /// </summary>
        /// <returns></returns>
        [HttpGet]
        [RouteAttribute(Route+"/discovery")]
        public ServerConfigurationDto GetConfiguration()
        {
            var configurationModel = new ServerConfigurationDto
            {
                IP = SessionData.MulticastAddress,
                Port = SessionData.MulticastPort
            };

            return configurationModel;
        }

        /// <summary>
        /// Save configuration in database.
        /// </summary>
        /// <returns></returns>
        [HttpPut]
        [RouteAttribute(Route+"/discovery")]
        public IHttpActionResult SaveConfiguration(ServerConfigurationDto model)
        {
            // When both values are unchanged, the request returns Ok without touching the
            // database.
            if (SessionData.MulticastAddress == model.IP && SessionData.MulticastPort == model.Port) return Ok();

            try {
                using (var dc = new DiscoveryControllerEntities())
                {
                    // Only the first row serves as the configuration; it is created when the table
                    // is empty and updated in place otherwise.
                    var config = dc.Discovery.FirstOrDefault();

                    if (config == null)
                    {
                        config = new Database.Discovery {
                            Ipaddress = model.IP,
                            Port = model.Port
                        };

                        SessionData.MulticastAddress = model.IP;
                        SessionData.MulticastPort = model.Port;

                        dc.Entry(config).State = System.Data.Entity.EntityState.Added;
                    }
                    else
                    {
                        config.Ipaddress = model.IP;
                        config.Port = model.Port;

                        SessionData.MulticastAddress = model.IP;
                        SessionData.MulticastPort = model.Port;

                        dc.Entry(config).State = System.Data.Entity.EntityState.Modified;
                    }

                    dc.SaveChanges();
                }
            }
            catch (Exception e) {
                LoggerFactory.Fatal(e);
                throw;
            }

            return Ok();
        }
    }
}
