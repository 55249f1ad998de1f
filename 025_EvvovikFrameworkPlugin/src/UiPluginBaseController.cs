/*
 * Base Web API controller for UI plugins that serves static files from a "web" folder beside the
 * plugin assembly. The constructor fixes that folder from the concrete controller's assembly
 * location. BuildFileList walks the folder to produce a request route for each allowed file
 * outside "nd_" folders, and GetFile answers such a route after checking the extension, the path
 * elements and that the resolved path stays under the web folder. Subclasses supply the metadata
 * and may replace the extension and forbidden-element lists.
 */
namespace Evvovik.Framework.Plugin
{
    using System;
   using System.Collections.Generic;
   using System.IO;
   using System.Linq;
   using System.Net;
   using System.Net.Http;
   using System.Net.Http.Headers;
   using System.Web.Http;

   using Evvovik.Framework.Plugin.Data;

    public abstract class UiPluginBaseController : ApiController, IUiPlugin
    {
        /// <summary>
        /// Leading segment of every route that BuildFileList produces.
        /// </summary>
        public const string RoutePrefix = "api";

        private const string PluginBasePath = "Plugins";

        private const string WebDirectoryName = "web";

        /// <summary>
        /// A folder name starting with this prefix is excluded both from the file list and from
        /// GetFile.
        /// </summary>
        private const string NonDeploymentPrefix = "nd_";

        private readonly string _webPath;

        /// <summary>
        /// Extensions are stored without the dot, and GetFile matches them case-sensitively, so
        /// "HTML" is refused.
        /// </summary>
        private IList<string> _allowedExtensions = new List<string> { "html", "js", "css", "jpg", "png" };

        /// <summary>
        /// Each entry is a plain substring checked against the requested path, except
        /// NonDeploymentPrefix, which GetFile tests per path segment.
        /// </summary>
        private IList<string> _forbiddenPathElements = new[]
                                                   {
                                                       @".\",
                                                       @"./",
                                                       @"..\",
                                                       @"../",
                                                       "..",
                                                       NonDeploymentPrefix
                                                   };

        public UiPluginBaseController()
        {                  
            // GetType() returns the concrete subclass, so the path follows the derived
            // controller's assembly, not this base class's.
            var pluginPath = this.GetPluginPath();
            this._webPath = Path.Combine(pluginPath, WebDirectoryName);
        }

        [HttpGet]
        public abstract UiPluginMetadataDto GetMetadata();

        protected virtual IList<string> AllowedExtensions
        {
            get { return this._allowedExtensions; }
            set { this._allowedExtensions = value; }
        }

        protected virtual IList<string> ForbiddenPathElements
        {
            get { return this._forbiddenPathElements; }
            set { this._forbiddenPathElements = value; }
        }

        protected string GetBasePath()
        {
            var assemblyPath = this.GetType().Assembly.Location;
            var webPath = System.IO.Path.GetDirectoryName(assemblyPath);

            return webPath;
        }

        protected string GetPluginPath()
        {
            // da es beiden Fällen immer einen Assembly gibt, der die Funktionalität der Plugin-Web-Api implementiert
            // wird hier (erst Mal) immer der Pfad bestimmt unter der der Assembly liegt damit man anschliesend
            // den Plug-Name vom Pfad bestimmen kann, dann wird der Pfad zu den UI-Dateien zurückgegeben
            var webPath = this.GetBasePath();

            // This is a substring test: if the assembly folder path already contains "Plugins"
            // anywhere, it is used as is. Otherwise Plugins/<assembly name> is appended, e.g.
            // /app/bin with assembly Demo.Ui gives /app/bin/Plugins/Demo.Ui.
            if (!webPath.Contains(PluginBasePath))
            {
                var assemblyName = this.GetType().Assembly.GetName().Name;
                webPath = Path.Combine(webPath, PluginBasePath, assemblyName);
            }

            return webPath;
        }
      
        /// <summary>
        /// Returns path itself followed by every descendant folder, depth first.
        /// </summary>
        protected virtual IEnumerable<string> GetFoldersRecursive(string path)
        {
            var browseList = new List<string> { path };

            foreach (var subDir in Directory.GetDirectories(path))
            {
                browseList.AddRange(this.GetFoldersRecursive(subDir));
            }

            return browseList;
        }

        /// <summary>
        /// Returns an empty list when the web folder is missing. Example: pluginName "demo",
        /// fileRoute "GetFile" and the file web/css/site.css give
        /// "api/demo/GetFile?path=css/site.css".
        /// </summary>
        protected virtual IEnumerable<string> BuildFileList(string pluginName, string fileRoute)
        {
           // der 'fileRoute' ist die Route des 'GetFile'
            if (!Directory.Exists(this._webPath))
            {
                return new List<string>();
            }

            var pathList = this.GetFoldersRecursive(this._webPath);
            var resultList = new List<string>();

            foreach (var folder in pathList)
            {
                // The web folder itself yields an empty relative path, which never matches the
                // prefix.
                var relativeFolder = folder.Substring(this._webPath.Length);
                // Every folder name below the web folder is checked, so files in an nd_ folder
                // and in all its subfolders are skipped.
                if (relativeFolder.Split('/', '\\').Any(part => part.StartsWith(NonDeploymentPrefix)))
                {
                    // nd_ prefix kennzeichnet dass in diesem Directory Dateien liegen die nicht in die
                    // UI-Liste aufgenommen werden sollte wie z.B. jsTree, welches durch ein RequireJS loadervon
                    // Api/Plugins/(fileName) nicht mehr geladen werden kann.
                    continue;
                }

                // In each folder, files are gathered one extension at a time, made relative to the
                // web folder with forward slashes, then turned into routes.
                resultList.AddRange(this.AllowedExtensions.SelectMany(filter => Directory.GetFiles(folder, "*." + filter, SearchOption.TopDirectoryOnly)).Select(file => file.Substring(this._webPath.Length + 1)).Select(file => file.Replace("\\", "/")).Select(file => RoutePrefix + '/' + pluginName + "/" + fileRoute + "?path=" + file).ToArray());
            }

            return resultList;
        }

        [HttpGet]
        public virtual HttpResponseMessage GetFile(string path)
        {
            // Path.Combine returns path alone when path is rooted; the full-path check below still
            // catches that case.
            var filename = Path.Combine(this._webPath, path);
            var extension = Path.GetExtension(filename).Trim('.');

            if (!this.AllowedExtensions.Contains(extension))
            {
                return new HttpResponseMessage(HttpStatusCode.Forbidden);
            }

            // A match returns 403 before the existence check, so a forbidden path to a missing
            // file also gets 403 rather than 404.
            foreach (var forbiddenPath in this.ForbiddenPathElements)
            {
                // do not allow path traversal
                if (forbiddenPath == NonDeploymentPrefix
                        ? path.Split('/', '\\').Any(part => part.StartsWith(NonDeploymentPrefix))
                        : path.Contains(forbiddenPath))
                {
                    return new HttpResponseMessage(HttpStatusCode.Forbidden);
                }
            }

            // The trailing separator stops a sibling folder such as "web2" from passing as inside
            // "web"; the comparison ignores case.
            var webRoot = Path.GetFullPath(this._webPath).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
            if (!Path.GetFullPath(filename).StartsWith(webRoot, StringComparison.OrdinalIgnoreCase))
            {
                return new HttpResponseMessage(HttpStatusCode.Forbidden);
            }

            if (!File.Exists(filename))
            {
               return new HttpResponseMessage(HttpStatusCode.NotFound);
            }

            // StreamContent takes the stream and closes it when the content is disposed;
            // FileShare.Read lets other readers open the file meanwhile.
            var fileStream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
            var response = new HttpResponseMessage(HttpStatusCode.OK);
            response.Content = new StreamContent(fileStream);
            response.Content.Headers.ContentType = new MediaTypeHeaderValue(GetContentType(extension));
            response.Content.Headers.ContentLength = fileStream.Length;

            return response;
        }

        /// <summary>
        /// Lower-cases the extension before mapping it; any extension outside the five known ones,
        /// for example one added by a subclass, is sent as application/octet-stream.
        /// </summary>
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
                default:
                    return "application/octet-stream";
            }
        }
    }
}
