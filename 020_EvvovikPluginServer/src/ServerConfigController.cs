/*
 * Serves GET and PUT on api/server/config for the server's network settings, which are held as the
 * first row of the Network table. Each construction writes the port from app settings into
 * SessionData and then calls LoadConfig. LoadConfig copies the stored row into SessionData, but
 * only until one load succeeds, because it is guarded by a static flag. GetConfiguration prefers
 * the stored row and falls back to SessionData. SaveConfiguration writes the row, logs the result
 * and calls WebApiHelper.Restart.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web.Http;
using NLog;
using Evvovik.Framework.Plugin;
using Evvovik.Framework.Plugin.Data;
using Evvovik.Plugin.Server.Database;

namespace Evvovik.Plugin.Server
{
    [RoutePrefix("api")]
    public class ServerConfigController : WebServiceBaseController 
    {
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();

        #region Fields

        private const string Route = "server";

        /// <summary>
        /// Static, so it is shared by every controller instance in the process; once it is set,
        /// later constructions skip reloading.
        /// </summary>
        private static bool _isLoaded;

        #endregion

        #region Constructors and Destructors

        public ServerConfigController() : base(false)
        {
            SessionData.ServerPort = WebApiHelper.GetIntValue(ConfigurationManager.AppSettings["Evvovik:ServerPort"]);
            LoadConfig();
        }

        #endregion

        #region Public Methods and Operators

        [HttpGet]
        [Route("server/config")]
        public ServerConfigurationDto GetConfiguration()
        {
            // Any exception below is logged, and whatever has been filled in by then is returned
            // instead of an error.
            var result = new ServerConfigurationDto();
            try
            {
                using (var context = new ServerControllerEntities())
                {
                    var item = context.Network.FirstOrDefault();
                    if (item == null)
                    {
                        // With no stored row, the SessionData values are reported and auto mode is
                        // forced on.
                        result.IP = SessionData.ServerIpAddress;
                        result.DiscoveryAutoMode = true;
                        result.Port = SessionData.ServerPort;
                    }
                    else
                    {
                        result.IP = item.Ipaddress;
                        // Null columns leave the DTO defaults in place rather than falling back to
                        // SessionData.
                        if (item.Port.HasValue)
                            result.Port = (int)item.Port.Value;
                        if (item.Discoveryautomode.HasValue)
                            result.DiscoveryAutoMode = item.Discoveryautomode.Value;
                    }
                }
                if (string.IsNullOrEmpty(result.IP))
                    result.IP = "0.0.0.0";
            }
            catch (Exception exception)
            {
                Logger.Fatal(exception);
            }
           
            return result;
        }

        [Route("server/config")]
        [HttpPut]
        public IHttpActionResult SaveConfiguration(ServerConfigurationDto model)
        {
            try 
            {
                using (var context = new ServerControllerEntities())
                {
                    var item = context.Network.FirstOrDefault();
                    if (item == null)
                    {
                        // Creating the first row requires an address and a port; without them
                        // nothing is saved and the response is 409 Conflict.
                        item = new Network {Ipaddress = model.IP, Port = model.Port, Discoveryautomode = model.DiscoveryAutoMode};
                        if (string.IsNullOrEmpty(item.Ipaddress) || !item.Port.HasValue)
                            return Conflict();
                        context.Entry(item).State = System.Data.Entity.EntityState.Added;
                    }
                    else
                    {
                        // An existing row is overwritten field by field with no checks, so empty
                        // values are stored as given.
                        item.Ipaddress = model.IP;
                        item.Port = model.Port;
                        item.Discoveryautomode = model.DiscoveryAutoMode;
                        context.Entry(item).State = System.Data.Entity.EntityState.Modified;
                    }
                    // The logging and restart below run only if the save succeeds, because a
                    // failure jumps to the 500 handler.
                    context.SaveChanges();

                    if (model.DiscoveryAutoMode)
                        Logger.Info("Auto Discovery mode active");
                    else
                        Logger.Info("New server IP address {0} and Port {1} saved.", item.Ipaddress, item.Port);

                    WebApiHelper.Logger.Info("Restarting...");
                    WebApiHelper.Restart(SessionData.IsServer);
                }
            }
            catch (Exception exception)
            {
               Logger.Fatal(exception);
               return InternalServerError();
            }

            return Ok();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Sealed because the constructor calls it, which keeps subclasses from overriding a method
        /// invoked during construction.
        /// </summary>
        protected sealed override void LoadConfig()
        {
            if (_isLoaded)
                return;
            Type controllerType = GetType();
            Name = controllerType.Name;
            VersionNumber = AssemblyVersion(controllerType);
            try
            {
                using (var context = new ServerControllerEntities())
                {
                    // Set before the read so that auto mode stays on when there is no row or the
                    // flag column is null.
                    SessionData.DiscoveryAutoMode = true;
                    var networkItem = context.Network.FirstOrDefault();
                    if (networkItem != null)
                    {
                        SessionData.ServerIpAddress = networkItem.Ipaddress;
                        if (networkItem.Port.HasValue)
                            SessionData.ServerPort = (int) networkItem.Port.Value;
                        if (networkItem.Discoveryautomode.HasValue)
                            SessionData.DiscoveryAutoMode = networkItem.Discoveryautomode.Value;
                    }
                }
                // Reached only after a successful read, so a failed load is retried on the next
                // construction.
                _isLoaded = true;
            }
            catch (Exception exception)
            {
                Logger.Fatal(exception);
            }
        }

        #endregion
    }
}
