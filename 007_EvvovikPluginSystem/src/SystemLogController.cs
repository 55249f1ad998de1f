/*
 * Exposes GET api/system/log, which returns log entries from WebApiHelper as LogDto objects.
 * LoadConfig only records the controller's name and assembly version.
 */
using System.Collections.Generic;
using System.Web.Http;
using Evvovik.Framework.Plugin;
using Evvovik.Framework.Plugin.Data;

namespace Evvovik.Plugin.System
{
    [RoutePrefix("api")]
    public class SystemLogController : WebServiceBaseController
    {
        private const string Route = "system";

        public SystemLogController()
            : base(false)
        {
        }

        protected override void LoadConfig()
        {
            var type = GetType();
            Name = type.Name;
            VersionNumber = AssemblyVersion(type);
        }

        [HttpGet]
        [Route(Route + "/log")]
        public IEnumerable<LogDto> GetConfiguration()
        {
            // The 1000 is passed straight to WebApiHelper.GetLogFileResults, which decides how it
            // limits the result.
            var logmessages = WebApiHelper.GetLogFileResults(1000);
            return logmessages;
        }
    }
}
