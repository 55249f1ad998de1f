/*
 * Describes the System UI plugin to the host. Metadata lists the files that BuildFileList produces
 * for the "system" route, together with the translation key for the display name and the default
 * route. The files themselves are served by the base GetFile at api/system/file.
 */
using System.Net.Http;
using System.Web.Http;
using Evvovik.Framework.Plugin;
using Evvovik.Framework.Plugin.Data;

namespace Evvovik.Plugin.System
{
    [RoutePrefix("api")]
    public class SystemUiPluginController : UiPluginBaseController
    {
        private const string Route = "system";

        [Route(Route + "/metadata")]
        public override UiPluginMetadataDto GetMetadata()
        {
            var fileNames = BuildFileList(Route, "file");
            var metadata = new UiPluginMetadataDto
            {
                DisplayNameTranslationKey = "PLUGINS.SYSTEM.DISPLAYNAME",
                FileNames = fileNames,
                DefaultRoute = Route
            };
            return metadata;
        }

        [Route(Route + "/file")]
        public override HttpResponseMessage GetFile(string path)
        {
            // The override only attaches the route attribute, and the work is done by the base
            // implementation.
            return base.GetFile(path);
        }
    }
}
