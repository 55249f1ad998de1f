/*
 * Serves this plugin's log entries over GET api/launcher/log, and reports the controller's name
 * and assembly version through LoadConfig.
 */
using System;
using System.Collections.Generic;
using System.Web.Http;
using NLog;
using Evvovik.Framework.Plugin;
using Evvovik.Framework.Plugin.Data;

namespace Evvovik.Launcher.Plugin.CerecService
{
    [RoutePrefix("api")]
    public class LogController : WebServiceBaseController
    {
        #region PrivateFields
        private const string Route = "launcher";
        private const int MaxLogEntry = 1000;
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
        #endregion

        #region MCommands

        /// <summary>
        /// Initializes a new instance of the <see cref="LogController"/> class.
        /// </summary>
        public LogController() : base(false)
        {
        }

        /// <summary>
        /// Loads the config.
        /// </summary>
        protected override void LoadConfig()
        {
            // Uses the runtime type, so a subclass would report its own name and its own
            // assembly's version.
            Type type = GetType();
            Name = type.Name;
            VersionNumber = AssemblyVersion(type);
        }

        /// <summary>
        /// Gets the configuration.
        /// </summary>
        /// <returns></returns>
        [Route("launcher/log")]
        [HttpGet]
        public IEnumerable<LogDto> GetConfiguration()
        {
            // Hands MaxLogEntry (1000) and this plugin's namespace to
            // WebApiHelper.GetLogFileResults and returns its entries unchanged.
            IEnumerable<LogDto> resultList = WebApiHelper.GetLogFileResults(MaxLogEntry, "Evvovik.Launcher.Plugin.CerecService");
            return resultList;
        }

        #endregion 
    }
}
