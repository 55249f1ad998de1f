/*
 * Exposes this node's discovery address and port over HTTP and stores changes in the first Network
 * row of the discovery database. Settings are loaded into SessionData at most once per successful
 * load, into the server fields or the client fields depending on SessionData.IsServer. Reads and
 * writes choose the same pair by the same flag. A save that changes the values writes the row and
 * then calls WebApiHelper.Restart.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web.Http;
using Evvovik.Framework.Plugin;
using Evvovik.Framework.Plugin.Data;
using Evvovik.Plugin.Discovery.Database;

namespace Evvovik.Plugin.Discovery
{
    [RoutePrefix("api")]
    internal class NetworkController : WebServiceBaseController
    {
        private const string Route = "system";
        /// <summary>
        /// Static, so every controller instance shares it. It becomes true only after a load that
        /// completes without throwing, so a failed load is retried by the next instance.
        /// </summary>
        private static bool _isLoaded;

        public NetworkController()
            : base(false)
        {
            // Once a load has succeeded, later instances return here, so LoadConfig, including its
            // Name and VersionNumber assignments, no longer runs from the constructor.
            if (_isLoaded)
            {
                return;
            }

            LoadConfig();
        }

        protected sealed override void LoadConfig()
        {
            if (_isLoaded)
            {
                return;
            }
            Type type = GetType();
            Name = type.Name;
            VersionNumber = AssemblyVersion(type);

            try
            {
                using (var db = new DiscoveryControllerEntities())
                {
                    // Only the first row is used. With no row, the session values stay as they
                    // were, yet the load still counts as done.
                    Network network = db.Network.FirstOrDefault();

                    if (network != null)
                    {
                        if (SessionData.IsServer)
                        {
                            SessionData.ServerIpAddress = network.Ipaddress;
                            // A missing port leaves the session port unchanged, while the address
                            // is still overwritten from the row.
                            if (network.Port.HasValue)
                            {
                                SessionData.ServerPort = (int)network.Port.Value;
                            }
                        }
                        else
                        {
                            SessionData.ClientIpAddress = network.Ipaddress;
                            if (network.Port.HasValue)
                            {
                                SessionData.ClientPort = (int)network.Port.Value;
                            }
                        }
                    }
                }
                _isLoaded = true;
            }
            catch (Exception ex)
            {
                LoggerFactory.Fatal(ex);
                // The exception is rethrown after logging, so constructing the controller fails
                // and _isLoaded stays false.
                throw;
            }
        }

        [HttpGet]
        [Route(Route + "/config")]
        public ServerConfigurationDto GetConfiguration()
        {
            var dto = new ServerConfigurationDto();

            if (SessionData.IsServer)
            {
                dto.IP = SessionData.ServerIpAddress;
                dto.Port = SessionData.ServerPort;
            }
            else
            {
                dto.IP = SessionData.ClientIpAddress;
                dto.Port = SessionData.ClientPort;
            }

            return dto;
        }

        [HttpGet]
        [Route(Route + "/config/ips")]
        public IEnumerable<string> GetConfigurations()
        {
            // Returns the string form of each address SessionData reports, in the order it gives
            // them.
            return SessionData.GetIpAddresses().Select(ipAddress => ipAddress.ToString()).ToList();
        }

        [HttpPut]
        [Route(Route + "/config")]
        public IHttpActionResult SaveConfiguration(ServerConfigurationDto model)
        {
            string ip;
            int port;

            if (SessionData.IsServer)
            {
                ip = SessionData.ServerIpAddress;
                port = SessionData.ServerPort;
            }
            else
            {
                ip = SessionData.ClientIpAddress;
                port = SessionData.ClientPort;
            }

            // Model must be non-null, since its fields are read here. Unchanged values return at
            // once, skipping both the database write and the restart.
            if (ip == model.IP && port == model.Port)
            {
                return Ok();
            }

            try
            {
                using (var db = new DiscoveryControllerEntities())
                {
                    // Updates the same first row LoadConfig reads, or adds one when the table is
                    // empty, so the table is treated as holding a single setting.
                    Network current = db.Network.FirstOrDefault();

                    if (current == null)
                    {
                        current = new Network { Ipaddress = model.IP, Port = model.Port };
                        db.Entry(current).State = EntityState.Added;
                    }
                    else
                    {
                        current.Ipaddress = model.IP;
                        current.Port = model.Port;
                        db.Entry(current).State = EntityState.Modified;
                    }
                    db.SaveChanges();

                    LoggerFactory.Info("Restarting...");
                    // The restart runs only after SaveChanges succeeds; the SessionData values
                    // themselves are not changed in this method.
                    WebApiHelper.Restart(SessionData.IsServer);
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Fatal(ex);

                throw;
            }
            return Ok();
        }
    }
}
