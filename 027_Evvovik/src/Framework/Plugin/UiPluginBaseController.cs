/*
 * Serves a plugin's static web files through Web API. The constructor finds a "web" folder beside
 * the plugin assembly. BuildFileList walks that folder and turns each file with an allowed
 * extension into a route URL. GetFile takes such a relative path back, checks it against the
 * extension and path rules, and streams the file with a content type chosen from its extension.
 * Folders or path parts starting with the non-deployment prefix are left out of listings and
 * refused when fetched.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;
using Evvovik.Framework.Plugin.Data;

namespace Evvovik.Framework.Plugin
{
    internal abstract class UiPluginBaseController : ApiController, IUiPlugin
    {
        public const string RoutePrefix = "api";

        private const string PluginBasePath = "Plugins";

        private const string WebDirectoryName = "web";

        private const string NonDeploymentPrefix = "nd_";

        private readonly string _webPath;

        /// <summary>
        /// Extensions are stored without the dot. GetFile compares them case-sensitively after
        /// trimming the dot, so "a.HTML" is refused.
        /// </summary>
        protected virtual IList<string> AllowedExtensions { get; set; } = new List<string> { "html", "js", "css", "jpg", "png" };

        /// <summary>
        /// GetFile matches the non-deployment prefix against each path segment, and the other
        /// entries as substrings anywhere in the requested path.
        /// </summary>
        protected virtual IList<string> ForbiddenPathElements { get; set; } = new[] { @".\", "./", @"..\", "../", "..", NonDeploymentPrefix };

        public UiPluginBaseController()
        {
            var path = GetPluginPath();
            _webPath = Path.Combine(path, WebDirectoryName);
        }

        [HttpGet]
        public abstract UiPluginMetadataDto GetMetadata();

        protected string GetBasePath()
        {
            var filename = GetType().Assembly.Location;
            var dir = Path.GetDirectoryName(filename);
            return dir;
        }

        /// <summary>
        /// If the assembly directory does not already contain "Plugins", the plugin folder is taken
        /// to be Plugins/&lt;assembly name&gt; beneath it, e.g. C:\app becomes
        /// C:\app\Plugins\MyPlugin.
        /// </summary>
        protected string GetPluginPath()
        {
            var path = GetBasePath();
            if (!path.Contains(PluginBasePath))
            {
                var name = GetType().Assembly.GetName().Name;
                path = Path.Combine(path, PluginBasePath, name);
            }

            return path;
        }

        /// <summary>
        /// The search is depth-first, so the result lists path itself first, then each subfolder
        /// followed by its own descendants.
        /// </summary>
        protected virtual IEnumerable<string> GetFoldersRecursive(string path)
        {
            var ownFolder = new List<string> { path };

            var folders = Directory.GetDirectories(path);

            foreach (var folder in folders)
            {
                ownFolder.AddRange(GetFoldersRecursive(folder));
            }

            return ownFolder;
        }

        protected virtual IEnumerable<string> BuildFileList(string pluginName, string fileRoute)
        {
            if (!Directory.Exists(_webPath))
            {
                return new List<string>();
            }

            var folders = GetFoldersRecursive(_webPath);

            var fileList = new List<string>();
            foreach (var folder in folders)
            {
                // Every folder path starts with _webPath, so cutting off that length leaves the
                // part below web, e.g. "\sub\nd_tmp". The web root itself gives "".
                var relativeFolder = folder.Substring(_webPath.Length);
                if (relativeFolder.Split('/', '\\').Any(part => part.StartsWith(NonDeploymentPrefix)))
                {
                    continue;
                }

                // This strips _webPath and its separator and switches to forward slashes, so
                // web\css\a.css becomes "api/{pluginName}/{fileRoute}?path=css/a.css".
                fileList.AddRange(AllowedExtensions.SelectMany(filter => Directory.GetFiles(folder, "*." + filter, SearchOption.TopDirectoryOnly))
                    .Select(file => file.Substring(_webPath.Length + 1))
                    .Select(file => file.Replace("\\", "/"))
                    .Select(file => $"{RoutePrefix}/{pluginName}/{fileRoute}?path={file}")
                    .ToArray());
            }

            return fileList;
        }

        [HttpGet]
        public virtual HttpResponseMessage GetFile(string path)
        {
            var filename = Path.Combine(_webPath, path);
            // ".js" becomes "js". A file without an extension yields "", which is not in the list
            // and gets Forbidden.
            var extension = Path.GetExtension(filename).Trim('.');

            if (!AllowedExtensions.Contains(extension))
            {
                return new HttpResponseMessage(HttpStatusCode.Forbidden);
            }

            foreach (var forbiddenElement in ForbiddenPathElements)
            {
                if (forbiddenElement == NonDeploymentPrefix
                        ? path.Split('/', '\\').Any(part => part.StartsWith(NonDeploymentPrefix))
                        : path.Contains(forbiddenElement))
                {
                    return new HttpResponseMessage(HttpStatusCode.Forbidden);
                }
            }

            // A rooted path would make Path.Combine return it unchanged, ignoring _webPath, so
            // such requests get Forbidden.
            if (Path.IsPathRooted(path))
            {
                return new HttpResponseMessage(HttpStatusCode.Forbidden);
            }

            if (!File.Exists(filename))
            {
                return new HttpResponseMessage(HttpStatusCode.NotFound);
            }

            // The stream stays open after this method returns. The StreamContent wrapping it
            // disposes it along with the response.
            var fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);

            var result = new HttpResponseMessage(HttpStatusCode.OK);
            result.Content = new StreamContent(fileStream);
            result.Content.Headers.ContentType = new MediaTypeHeaderValue(GetContentType(extension));
            result.Content.Headers.ContentLength = fileStream.Length;
            return result;
        }

        private static string GetContentType(string extension)
        {
            switch (extension.ToLowerInvariant())
            {
                case "html":
                    return "text/html";
                case "js":
                    return "application/javascript";
                case "css":
                    return "text/css";
                case "jpg":
                    return "image/jpeg";
                case "png":
                    return "image/png";
                // This branch is reached only when AllowedExtensions is replaced with extensions
                // not listed above.
                default:
                    return "application/octet-stream";
            }
        }
    }
}
