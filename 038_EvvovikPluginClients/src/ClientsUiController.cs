/*
 * Describes the Clients UI plugin to the host and serves its files, both under the api/clients
 * route.
 */
using Evvovik.Framework.Plugin;
using Evvovik.Framework.Plugin.Data;
using System.Net.Http;
using System.Web.Http;

namespace Evvovik.Plugin.Clients
{
    [RoutePrefix("api")]
    public class ClientsUiController : UiPluginBaseController
    {
        const string Route = "clients";

        /// <summary>
        ///     Gets the metadata describing the plugin
        /// </summary>
        /// <returns></returns>
        [Route(Route + "/metadata")]
        public override UiPluginMetadataDto GetMetadata()
        {
            // Route and "file" match the route segments declared on GetFile below.
            var files = BuildFileList(Route, "file");

            // The display name is a translation key rather than text, and DefaultRoute reuses the
            // clients route.
            var metadata = new UiPluginMetadataDto
            {
                DisplayNameTranslationKey = "PLUGINS.CLIENTS.DISPLAYNAME",
                FileNames = files,
                DefaultRoute = Route
            };

            return metadata;
        }

        /// <summary>
        ///     overriden so there's an intervening route
        /// </summary>
        /// <param name="path"></param>
        /// <returns></returns>
        [Route(Route + "/file")]
        public override HttpResponseMessage GetFile(string path)
        {
            // Only the route attribute differs, and serving the file is left entirely to the base
            // class.
            return base.GetFile(path);
        }
    }
}
