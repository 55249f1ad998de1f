/*
 * Exposes the node's network endpoint over HTTP and stores it in the discovery database. On first
 * construction the controller reads the first Network row. It copies that row's address and port
 * into either the server or the client fields of SessionData, depending on SessionData.IsServer.
 * The GET config action reads those same fields back, and a second GET lists the string forms of
 * SessionData's addresses. The PUT action writes a changed endpoint to that row and then calls
 * WebApiHelper.Restart for the current role.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web.Http;
using Evvovik.Framework.Plugin;
using Evvovik.Framework.Plugin.Data;
using Evvovik.Plugin.Discovery.Database;

namespace Evvovik.Plugin.Discovery
{
    [RoutePrefix("api")]
    public class NetworkController : WebServiceBaseController
    {
        /// <summary>
        /// Get and Put
        /// /api/system/config
        /// </summary>
        private const string Route = "system";
        /// <summary>
        /// Skips LoadConfig once the static flag is set, so controller instances created after a
        /// successful load do not read the database again.
        /// </summary>
        public NetworkController() : base(false)
        {
            if (_isLoaded)
            {
                return;
            }
            LoadConfig();
        }
        /// <summary>
        /// Static, so every instance shares it; it is set only after the read succeeds, so a failed
        /// load leaves it false and the next construction tries again.
        /// </summary>
        private static bool _isLoaded;

        protected sealed override void LoadConfig()
        {
            if (_isLoaded)
            {
                return;
            }

            var type = GetType();
            Name = type.Name;
            VersionNumber = AssemblyVersion(type);

            try
            {
                using (var ctx = new DiscoveryControllerEntities())
                {
                    // Only the first row is used; when there is no row, SessionData keeps whatever
                    // values it already holds.
                    var network = ctx.Network.FirstOrDefault();
                    if (network != null)
                    {
                        if (SessionData.IsServer)
                        {
                            SessionData.ServerIpAddress = network.Ipaddress;
                            // A null port leaves the existing session port unchanged, while the
                            // address is still overwritten.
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
                // Rethrowing after logging sends the failure out of the constructor instead of
                // leaving the flag set.
                throw;
            }
        }
        [HttpGet, Route(Route + "/config")]
        public ServerConfigurationDto GetConfiguration()
        {
            var dto = new ServerConfigurationDto();
            // The role decides which pair of session fields is reported, the same pair LoadConfig
            // filled.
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

        [HttpGet, Route(Route + "/config/ips")]
        public IEnumerable<string> GetConfigurations()
        {
            var ips = SessionData.GetIpAddresses();
            // ToList builds the strings immediately, so the response holds a fixed list.
            return ips.Select(ipAddress => ipAddress.ToString()).ToList();
        }

        [HttpPut, Route(Route + "/config")]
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

            // An unchanged endpoint returns 200 without touching the database or restarting; for
            // example, a PUT with the session's current IP and port 8080, when the session port is
            // 8080, ends here.
            if (ip == model.IP && port == model.Port)
            {
                return Ok();
            }
            try
            {
                using (var ctx = new DiscoveryControllerEntities())
                {
                    // Upsert of a single row: with no row a new one is inserted, otherwise the
                    // first row is updated in place, and the entity state is set explicitly before
                    // SaveChanges.
                    var network = ctx.Network.FirstOrDefault();
                    //Check Value
                    if (network == null)
                    {
                        network = new Network
                        {
                            Ipaddress = model.IP,
                            Port = model.Port
                        };
                        ctx.Entry(network).State = System.Data.Entity.EntityState.Added;
                    }
                    else
                    {
                        network.Ipaddress = model.IP;
                        network.Port = model.Port;
                        ctx.Entry(network).State = System.Data.Entity.EntityState.Modified;
                    }
                    ctx.SaveChanges();

                    LoggerFactory.Info("Restarting...");

                    // The restart runs only after SaveChanges succeeds; a failure in either step
                    // is logged and rethrown, so the PUT does not return Ok when the endpoint was
                    // not saved.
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
