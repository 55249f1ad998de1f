/*
 * Exposes a GET endpoint at api/registry/log that returns up to the count passed to WebApiHelper
 * of log entries for this plugin's namespace string. On config load, it sets its reported name and
 * version from its own runtime type.
 */
using System.Collections.Generic;
using System.Web.Http;
using Evvovik.Framework.Plugin;
using Evvovik.Framework.Plugin.Data;

namespace Evvovik.Registry.Server.Plugin.ServiceRegistry
{
    [RoutePrefix("api")]
    public class ServiceRegistryLogController : WebServiceBaseController
    {
        const string Route = "registry";

        public ServiceRegistryLogController(): base(false)
        {
        }

        protected override void LoadConfig()
        {
            // GetType gives the concrete runtime type, so a subclass would report its own name
            // instead of this class's.
            var assembly = GetType();
            Name = assembly.Name;
            VersionNumber = AssemblyVersion(assembly);
        }

        [HttpGet]
        [Route("registry/log")]
        public IEnumerable<LogDto> GetConfiguration()
        {
            var result = WebApiHelper.GetLogFileResults(1000, "Evvovik.Registry.Server.Plugin.ServiceRegistry");
            return result;
        }
    }
}
