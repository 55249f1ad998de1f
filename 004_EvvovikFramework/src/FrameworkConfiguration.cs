/*
 * Configures the OWIN pipeline that WebApp.Start uses for the framework's own web API. It enables
 * attribute routes and a default api/{controller}/{id} route, serves only JSON, and adds Swagger
 * documentation when an XML comments file sits in the base directory.
 */
namespace Evvovik.Framework
{
    using System.IO;
    using System.Net.Http;
    using System.Net.Http.Formatting;
    using System.Web.Http;
    using Microsoft.Owin.Hosting;
    using Newtonsoft.Json;
    using Owin;
    using Swashbuckle.Application;

    public class FrameworkConfiguration
    {
        public void Configuration(IAppBuilder appBuilder)
        {
            var config = new HttpConfiguration();
            config.MapHttpAttributeRoutes();

            config.Routes.MapHttpRoute("DefaultApi", "api/{controller}/{id}", new { id = RouteParameter.Optional });
            // Clearing the formatters before adding one JsonMediaTypeFormatter leaves JSON as the
            // only format for reading and writing bodies.
            config.Formatters.Clear();
            config.Formatters.Add(new JsonMediaTypeFormatter());

            appBuilder.UseWebApi(config);

            var xmlCommentsPath = GetXmlCommentsPath();
            if (!string.IsNullOrEmpty(xmlCommentsPath))
            {
                SwaggerSpecConfig.Customize(c => c.IncludeXmlComments(xmlCommentsPath));
                SwaggerSpecConfig.Customize(c =>
                {
                    c.ResolveBasePathUsing(req => Domain.Instance().Application.HostingAddress + "/framework");
                });
                Swashbuckle.Bootstrapper.Init(config);
            }
        }

        private static string GetXmlCommentsPath()
        {
            var xmlpath = string.Format("{0}\\XmlSwaggerComments.xml", System.AppDomain.CurrentDomain.BaseDirectory);

            if (!File.Exists(xmlpath))
            {
                // An empty result turns the Swagger setup off in Configuration.
                return string.Empty;
            }

            return xmlpath;
        }
    }
}
