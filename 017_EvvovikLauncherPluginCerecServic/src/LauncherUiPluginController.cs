/*
 * Exposes the launcher UI plugin under api/launcher. A metadata endpoint lists the plugin's files
 * and names launcher as its default route, and a file endpoint serves a requested path.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using Evvovik.Framework.Plugin;
using Evvovik.Framework.Plugin.Data;

namespace Evvovik.Launcher.Plugin.CerecService
{
    [RoutePrefix("api")]
    public class LauncherUiPluginController : UiPluginBaseController
    {
        #region PrivateFields
        private const string Route = "launcher";
        #endregion

        /// <summary>
        /// Gets the metadata.
        /// </summary>
        /// <returns></returns>
        [Route("launcher/metadata")]
        public override UiPluginMetadataDto GetMetadata()
        {
            // BuildFileList comes from the base controller; it receives the route and the segment
            // of the file endpoint.
            IEnumerable<string> fileNames = BuildFileList(Route, "file");
            var pluginMetadata = new UiPluginMetadataDto
            {
                DisplayNameTranslationKey = "PLUGINS.LAUNCHER.DISPLAYNAME",
                FileNames = fileNames,
                DefaultRoute = Route
            };
            return pluginMetadata;
        }

        /// <summary>
        /// Gets the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        [Route("launcher/file")]
        public override HttpResponseMessage GetFile(string path)
        {
            // Overridden only to attach the launcher/file route; the base class serves the file.
            return base.GetFile(path);
        }
    }
}
