// Stand-in for Microsoft.Owin.StaticFiles and Microsoft.Owin.FileSystems (not served here): serves
// the files of a folder, its default files and, when asked, a listing of its folders.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Owin.FileSystems;
using Microsoft.Owin.StaticFiles;

namespace Microsoft.Owin.FileSystems
{
    public interface IFileSystem
    {
        /// <summary>The full path of a request path inside the file system, or null outside it.</summary>
        string GetFullPath(string subpath);
    }

    public class PhysicalFileSystem : IFileSystem
    {
        private readonly string _root;

        public PhysicalFileSystem(string root)
        {
            _root = Path.GetFullPath(root);
        }

        public string GetFullPath(string subpath)
        {
            var full = Path.GetFullPath(Path.Combine(_root, subpath.TrimStart('/')));
            return full.StartsWith(_root, StringComparison.Ordinal) ? full : null;
        }
    }
}

namespace Microsoft.Owin.StaticFiles
{
    public class DefaultFilesOptions
    {
        /// <summary>
        /// Starts empty here, where Microsoft.Owin's DefaultFilesOptions starts with default.htm,
        /// default.html, index.htm and index.html.
        /// </summary>
        public IList<string> DefaultFileNames { get; set; } = new List<string>();
    }

    public class StaticFileOptions
    {
        public bool ServeUnknownFileTypes { get; set; }
    }

    public class FileServerOptions
    {
        public PathString RequestPath { get; set; }
        public IFileSystem FileSystem { get; set; }
        public bool EnableDirectoryBrowsing { get; set; }
        public bool EnableDefaultFiles { get; set; }
        public DefaultFilesOptions DefaultFilesOptions { get; } = new DefaultFilesOptions();
        public StaticFileOptions StaticFileOptions { get; } = new StaticFileOptions();
    }
}

namespace Owin
{
    public static class FileServerExtensions
    {
        /// <summary>
        /// Only twelve extensions are known here, where Microsoft.Owin's
        /// FileExtensionContentTypeProvider maps several hundred.
        /// </summary>
        private static readonly Dictionary<string, string> ContentTypes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { ".html", "text/html" }, { ".htm", "text/html" }, { ".js", "application/javascript" }, { ".css", "text/css" },
            { ".json", "application/json" }, { ".png", "image/png" }, { ".jpg", "image/jpeg" }, { ".gif", "image/gif" },
            { ".svg", "image/svg+xml" }, { ".txt", "text/plain" }, { ".xml", "text/xml" }, { ".ico", "image/x-icon" }
        };

        public static IAppBuilder UseFileServer(this IAppBuilder app, FileServerOptions options)
        {
            var requestPath = options.RequestPath.Value ?? string.Empty;
            return app.Use(async (context, next) =>
            {
                var method = context.Request.HttpMethod;
                var path = context.Path;
                // A plain string prefix here, so RequestPath "/files" also takes "/filesx";
                // Microsoft.Owin matches whole path segments.
                if ((method != "GET" && method != "HEAD") || !path.StartsWith(requestPath, StringComparison.OrdinalIgnoreCase))
                {
                    await next();
                    return;
                }
                var full = options.FileSystem.GetFullPath(path.Substring(requestPath.Length));
                if (full != null && Directory.Exists(full) && options.EnableDefaultFiles)
                {
                    // A folder path without a trailing slash gets its default file directly here;
                    // Microsoft.Owin first redirects it to the path with the slash.
                    var defaultFile = options.DefaultFilesOptions.DefaultFileNames.Select(n => Path.Combine(full, n)).FirstOrDefault(File.Exists);
                    full = defaultFile ?? full;
                }
                string contentType;
                if (full != null && File.Exists(full)
                    && (ContentTypes.TryGetValue(Path.GetExtension(full), out contentType) || options.StaticFileOptions.ServeUnknownFileTypes))
                {
                    await Write(context, File.ReadAllBytes(full), contentType ?? "application/octet-stream");
                }
                else if (full != null && Directory.Exists(full) && options.EnableDirectoryBrowsing)
                {
                    var html = new StringBuilder("<html><body><ul>");
                    foreach (var entry in Directory.GetFileSystemEntries(full).Select(Path.GetFileName).OrderBy(n => n))
                    {
                        html.AppendFormat("<li><a href=\"{0}\">{0}</a></li>", WebUtility.HtmlEncode(entry));
                    }
                    await Write(context, Encoding.UTF8.GetBytes(html.Append("</ul></body></html>").ToString()), "text/html");
                }
                else
                {
                    await next();
                }
            });
        }

        private static Task Write(Microsoft.Owin.IOwinContext context, byte[] body, string contentType)
        {
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            return context.Request.HttpMethod == "HEAD" ? Task.FromResult(0) : context.Response.OutputStream.WriteAsync(body, 0, body.Length);
        }
    }
}
