// Stand-in for classic Swashbuckle (not served here): Bootstrapper.Init maps "swagger/api-docs",
// which lists the configuration's API descriptions with their summaries from the XML comments.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Description;
using System.Xml.Linq;
using Swashbuckle.Application;

namespace Swashbuckle.Application
{
    public class SwaggerSpecConfig
    {
        internal static readonly SwaggerSpecConfig Instance = new SwaggerSpecConfig();

        internal readonly List<string> XmlCommentsPaths = new List<string>();

        internal Func<HttpRequestMessage, string> BasePathResolver = req => req.RequestUri.GetLeftPart(UriPartial.Authority);

        public static void Customize(Action<SwaggerSpecConfig> customize)
        {
            customize(Instance);
        }

        public SwaggerSpecConfig IncludeXmlComments(string xmlCommentsPath)
        {
            XmlCommentsPaths.Add(xmlCommentsPath);
            return this;
        }

        public SwaggerSpecConfig ResolveBasePathUsing(Func<HttpRequestMessage, string> basePathResolver)
        {
            BasePathResolver = basePathResolver;
            return this;
        }
    }
}

namespace Swashbuckle
{
    public static class Bootstrapper
    {
        public static void Init(HttpConfiguration config)
        {
            // Only this listing is routed; classic Swashbuckle's Init also maps the swagger UI
            // routes and the per-resource api-docs/{resourceName} declarations.
            config.Routes.MapHttpRoute("swagger_api_docs", "swagger/api-docs", null, null, new ApiDocsHandler(config));
        }

        private sealed class ApiDocsHandler : HttpMessageHandler
        {
            private readonly HttpConfiguration _config;

            public ApiDocsHandler(HttpConfiguration config)
            {
                _config = config;
            }

            protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
            {
                var spec = SwaggerSpecConfig.Instance;
                var summaries = spec.XmlCommentsPaths
                    .SelectMany(path => XDocument.Load(path).Descendants("member"))
                    .GroupBy(m => (string)m.Attribute("name"))
                    .ToDictionary(g => g.Key, g => ((string)g.First().Element("summary") ?? string.Empty).Trim());
                var apis = _config.Services.GetApiExplorer().ApiDescriptions.Select(d => new
                {
                    path = "/" + d.RelativePath,
                    method = d.HttpMethod.Method,
                    summary = Summary(summaries, d)
                }).ToList();
                // This body lists every operation flatly with its summary, whereas classic
                // Swashbuckle's resource listing has one entry per resource, each pointing at its
                // own declaration.
                var body = new { swaggerVersion = "1.2", basePath = spec.BasePathResolver(request), apis };
                return Task.FromResult(request.CreateResponse(HttpStatusCode.OK, body));
            }

            private static string Summary(IDictionary<string, string> summaries, ApiDescription description)
            {
                var action = description.ActionDescriptor;
                var prefix = "M:" + action.ControllerDescriptor.ControllerType.FullName + "." + action.ActionName;
                var key = summaries.Keys.FirstOrDefault(k => k == prefix || k.StartsWith(prefix + "(", StringComparison.Ordinal));
                return key == null ? null : summaries[key];
            }
        }
    }
}
