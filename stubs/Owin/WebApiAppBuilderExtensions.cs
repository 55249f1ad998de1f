// Stand-in for Microsoft.AspNet.WebApi.Owin's UseWebApi (not served here): hands each request to
// Web API's HttpServer and writes its answer back. A request that no route matches goes on to the
// next middleware.
using System;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Controllers;
using System.Web.Http.Hosting;
using Microsoft.Owin;

namespace Owin
{
    public static class WebApiAppBuilderExtensions
    {
        public static IAppBuilder UseWebApi(this IAppBuilder app, HttpConfiguration configuration)
        {
            // Web API's own resolver scans every loaded assembly, the framework's too, and that loads
            // System.Web, which under Mono turns a second AppDomain's configuration into an empty web one.
            configuration.Services.Replace(typeof(System.Web.Http.Dispatcher.IAssembliesResolver), new AppAssembliesResolver());
            var invoker = new HttpMessageInvoker(new HttpServer(configuration));
            return app.Use(async (context, next) =>
            {
                var request = ToRequestMessage(context, configuration);
                using (var response = await invoker.SendAsync(request, CancellationToken.None).ConfigureAwait(false))
                {
                    if (response.StatusCode == System.Net.HttpStatusCode.NotFound && request.Properties.ContainsKey(HttpPropertyKeys.NoRouteMatched))
                    {
                        await next().ConfigureAwait(false);
                        return;
                    }
                    await WriteResponse(context, response).ConfigureAwait(false);
                }
            });
        }

        private sealed class AppAssembliesResolver : System.Web.Http.Dispatcher.IAssembliesResolver
        {
            public System.Collections.Generic.ICollection<System.Reflection.Assembly> GetAssemblies()
            {
                return AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !a.GlobalAssemblyCache).ToList();
            }
        }

        private static HttpRequestMessage ToRequestMessage(IOwinContext context, HttpConfiguration configuration)
        {
            var source = context.Request;
            var request = new HttpRequestMessage(new HttpMethod(source.HttpMethod), source.Url);
            if (source.HasEntityBody)
            {
                request.Content = new StreamContent(source.InputStream);
            }
            foreach (var name in source.Headers.AllKeys)
            {
                var values = source.Headers.GetValues(name);
                if (!request.Headers.TryAddWithoutValidation(name, values) && request.Content != null)
                {
                    request.Content.Headers.TryAddWithoutValidation(name, values);
                }
            }
            // IncludeErrorDetail and ClientCertificate are left unset here, so errors carry no
            // detail even for local requests; Web API's OWIN host derives IncludeErrorDetail from
            // the configuration's IncludeErrorDetailPolicy.
            request.SetRequestContext(new HttpRequestContext
            {
                Configuration = configuration,
                VirtualPathRoot = string.IsNullOrEmpty(context.PathBase) ? "/" : context.PathBase,
                Principal = context.User,
                IsLocal = source.IsLocal,
                Url = new System.Web.Http.Routing.UrlHelper(request)
            });
            return request;
        }

        private static async Task WriteResponse(IOwinContext context, HttpResponseMessage response)
        {
            var target = context.Response;
            target.StatusCode = (int)response.StatusCode;
            var headers = response.Headers.AsEnumerable();
            if (response.Content != null)
            {
                headers = headers.Concat(response.Content.Headers);
            }
            foreach (var header in headers)
            {
                if (header.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)
                    || header.Key.Equals("Transfer-Encoding", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }
                target.Headers[header.Key] = string.Join(", ", header.Value);
            }
            if (response.Content != null)
            {
                var body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                target.ContentLength64 = body.Length;
                await target.OutputStream.WriteAsync(body, 0, body.Length).ConfigureAwait(false);
            }
        }
    }
}
