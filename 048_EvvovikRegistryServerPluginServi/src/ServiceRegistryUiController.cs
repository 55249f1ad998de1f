/*
 * Serves this UI plugin's metadata and files under api/serviceregistry. The metadata carries a
 * display translation key, a file list built from the route and the "file" segment, and the
 * default route.
 */
using System.Net.Http;
using System.Web.Http;
using Evvovik.Framework.Plugin;
using Evvovik.Framework.Plugin.Data;

namespace Evvovik.Registry.Server.Plugin.ServiceRegistry
{
    [RoutePrefix("api")]
    public class ServiceRegistryUiController : UiPluginBaseController
    {
        private const string Route = "serviceregistry";

        [Route("serviceregistry/metadata")]
        public override UiPluginMetadataDto GetMetadata()
        {
            // The Route constant repeats the literal segment in both Route attributes, so renaming
            // one without the others would split the file list and routing.
            var file = BuildFileList(Route, "file");
            var result = new UiPluginMetadataDto
            {
                DisplayNameTranslationKey = "PLUGINS.SERVICEREGISTRY.DISPLAYNAME",
                FileNames = file,
                DefaultRoute = Route
            };
            return result;

        }
        /// <summary>
        /// Adds no logic of its own and hands the path straight to the base controller.
        /// </summary>
        [Route("serviceregistry/file")]
        public override HttpResponseMessage GetFile(string path)
        {
            return base.GetFile(path);
        }
    }
}
