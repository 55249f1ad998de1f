/*
 * Describes the server plugin's user interface through api/server/metadata and serves its files
 * through api/server/file. Both routes are built from the same "server" Route constant.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Web.Http;
using Evvovik.Framework.Plugin;
using Evvovik.Framework.Plugin.Data;

namespace Evvovik.Plugin.Server
{
    [RoutePrefix("api")]
    public class ServerUiPluginController : UiPluginBaseController 
    {
        #region Public Methods and Operators

        /// <summary>
        /// This has no verb attribute, but Web API maps actions whose names start with "Get" to GET
        /// by convention.
        /// </summary>
        [Route("server/metadata")]
        public override UiPluginMetadataDto GetMetadata()
        {
            // The file list is derived from the "server" route and the "file" action segment,
            // which match the file endpoint below.
            IEnumerable<string> fileNames = BuildFileList(Route, "file");
            var uiMetadataDto = new UiPluginMetadataDto
            {
                DisplayNameTranslationKey = "PLUGINS.SERVER.DISPLAYNAME",
                FileNames = fileNames,
                DefaultRoute = Route,
                ShowConnectionIndicator = true
            };
            return uiMetadataDto;
        }

        [Route("server/file")]
        public override HttpResponseMessage GetFile(string path)
        {
            // Passes straight through to the base implementation; the override exists to attach
            // the server/file route.
            return base.GetFile(path);
        }

        #endregion

        #region Fields

        private const string Route = "server";

        #endregion
    }
}
