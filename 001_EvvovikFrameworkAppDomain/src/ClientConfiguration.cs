/*
 * Builds the OWIN pipeline for the hosted application, registering middleware in the order
 * requests pass through it. Static files are served first from a "web" folder under the
 * application base. Next come an OAuth token endpoint at /token and bearer-token authentication.
 * Web API follows, with attribute and conventional routes, JSON-only output and the logging
 * exception filter. Swagger is set up only when an XML comments file sits in the base directory,
 * and SignalR hubs are mapped last.
 */
using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web.Http;
using Microsoft.Owin.FileSystems;
using Microsoft.Owin.StaticFiles;
using Owin;
using Evvovik.Framework.Plugin;
using Evvovik.Framework.Security;
using Swashbuckle;
using Swashbuckle.Application;

namespace Evvovik.Framework.AppDomain
{
    public class ClientConfiguration
    {
        #region IAppBuilder

        public void Configuration(IAppBuilder appBuilder)
        {
            var path = Path.Combine(System.AppDomain.CurrentDomain.SetupInformation.ApplicationBase, "web");
            // The folder is created when absent so the physical file system always has a root to
            // serve from, even an empty one.
            if (!Directory.Exists(path))
                Directory.CreateDirectory(path);
            var options = new FileServerOptions
            {
                RequestPath = new Microsoft.Owin.PathString(""),
                FileSystem = new PhysicalFileSystem(path),
                EnableDirectoryBrowsing = true,
                EnableDefaultFiles = true
            };

            // A request for a directory falls back to its index.html, and files with unregistered
            // extensions are still served rather than refused.
            options.DefaultFilesOptions.DefaultFileNames.Add("index.html");
            options.StaticFileOptions.ServeUnknownFileTypes = true;
            appBuilder.UseFileServer(options);

            appBuilder.UseOAuthAuthorizationServer(new Microsoft.Owin.Security.OAuth.OAuthAuthorizationServerOptions()
            {
                TokenEndpointPath = new Microsoft.Owin.PathString("/token"),
                AccessTokenExpireTimeSpan = TimeSpan.FromHours(24),
                Provider = new SimpleAuthorizationServer(),
                AllowInsecureHttp = true
            });
            // Bearer authentication uses default options to read tokens on requests after sign-in.
            appBuilder.UseOAuthBearerAuthentication(new Microsoft.Owin.Security.OAuth.OAuthBearerAuthenticationOptions());
            HttpConfiguration config = new HttpConfiguration();
            config.MapHttpAttributeRoutes();
            config.Routes.MapHttpRoute(
                name: "DefaultApi",
                routeTemplate: "api/{controller}/{id}",
                defaults: new { id = RouteParameter.Optional });
            // Clearing before adding leaves JSON as the only formatter, so responses are no longer
            // negotiated as XML.
            config.Formatters.Clear();
            config.Formatters.Add(new JsonMediaTypeFormatter());
            config.Filters.Add(new ApiExceptionFilterAttribute());
            appBuilder.UseWebApi(config);

            var xmlCommentsPath = GetXmlCommentsPath();
            // GetXmlCommentsPath returns an empty string when the file is missing, and in that
            // case the API runs without Swagger.
            if (!string.IsNullOrEmpty(xmlCommentsPath))
            {
                SwaggerSpecConfig.Customize(c => c.IncludeXmlComments(xmlCommentsPath));
                // The Swagger base path comes from SessionData.ApplicationName on each request
                // rather than from the request URL.
                SwaggerSpecConfig.Customize(c => c.ResolveBasePathUsing((HttpRequestMessage req) => SessionData.ApplicationName));
                Bootstrapper.Init(config);
            }

            var hubConfiguration = new Microsoft.AspNet.SignalR.HubConfiguration { EnableDetailedErrors = true };
            appBuilder.MapSignalR(hubConfiguration);
        }

        private static string GetXmlCommentsPath()
        {
            // The path is joined with a literal backslash onto the base directory.
            var xmlCommentsPath = string.Format(@"{0}\XmlSwaggerComments.xml", System.AppDomain.CurrentDomain.BaseDirectory);
            return (File.Exists(xmlCommentsPath)) ? xmlCommentsPath : string.Empty;
        }
        #endregion
    }
}
