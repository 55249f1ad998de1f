/*
 * Serves GET api/server/log, which returns entries obtained from WebApiHelper.GetLogFileResults
 * for this plugin. Despite its name, the GetConfiguration action reads no configuration; it only
 * forwards the helper's result.
 */
using System;
using System.Collections.Generic;
using System.Web.Http;
using Evvovik.Framework.Plugin;
using Evvovik.Framework.Plugin.Data;

namespace Evvovik.Plugin.Server
{
    [RoutePrefix("api")]
    public class ServerLogController : WebServiceBaseController
    {
        #region Fields

        private const string Route = "server";

        #endregion

        #region Constructors and Destructors

        public ServerLogController()
            : base(false)
        {
        }

        #endregion

        #region Public Methods and Operators

        [Route("server/log")]
        [HttpGet]
        public IEnumerable<LogDto> GetConfiguration()
        {
            // Both arguments are fixed, so every request asks the helper for the same set of log
            // entries.
            var logs = WebApiHelper.GetLogFileResults(1000, "Evvovik.Plugin.Server");
            return logs;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sets the controller's Name and VersionNumber from its runtime type and that type's
        /// assembly.
        /// </summary>
        protected override void LoadConfig()
        {
            Type controllerType = GetType();
            Name = controllerType.Name;
            VersionNumber = AssemblyVersion(controllerType);
        }

        #endregion
    }
}
