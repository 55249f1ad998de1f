// Stand-in for Owin's IAppBuilder and Microsoft.Owin's context types (Katana is not served here):
// a pipeline of middleware over one HttpListener request.
using System;
using System.Collections.Generic;
using System.Net;
using System.Security.Principal;
using System.Threading.Tasks;

namespace Owin
{
    public interface IAppBuilder
    {
        IDictionary<string, object> Properties { get; }
        IAppBuilder Use(Func<Microsoft.Owin.IOwinContext, Func<Task>, Task> middleware);
    }

    internal class AppBuilder : IAppBuilder
    {
        private readonly List<Func<Microsoft.Owin.IOwinContext, Func<Task>, Task>> _middleware = new List<Func<Microsoft.Owin.IOwinContext, Func<Task>, Task>>();

        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        public IAppBuilder Use(Func<Microsoft.Owin.IOwinContext, Func<Task>, Task> middleware)
        {
            _middleware.Add(middleware);
            return this;
        }

        /// <summary>Runs the middleware in order; the end of the chain answers 404.</summary>
        public Task Invoke(Microsoft.Owin.IOwinContext context, int index = 0)
        {
            if (index >= _middleware.Count)
            {
                context.Response.StatusCode = 404;
                return Task.FromResult(0);
            }
            return _middleware[index](context, () => Invoke(context, index + 1));
        }
    }
}

namespace Microsoft.Owin
{
    public struct PathString
    {
        public PathString(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public bool HasValue => !string.IsNullOrEmpty(Value);
    }

    public interface IOwinContext
    {
        HttpListenerRequest Request { get; }
        HttpListenerResponse Response { get; }
        /// <summary>The part of the URL that the host's address holds, e.g. "/evvovik.gc/launcher".</summary>
        string PathBase { get; }
        /// <summary>The rest of the URL path, starting with "/".</summary>
        string Path { get; }
        IPrincipal User { get; set; }
    }

    internal class OwinContext : IOwinContext
    {
        public OwinContext(HttpListenerContext context, string pathBase)
        {
            Request = context.Request;
            Response = context.Response;
            PathBase = pathBase.TrimEnd('/');
            var path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
            Path = path.Length > PathBase.Length ? path.Substring(PathBase.Length) : "/";
        }

        public HttpListenerRequest Request { get; }
        public HttpListenerResponse Response { get; }
        public string PathBase { get; }
        public string Path { get; }
        public IPrincipal User { get; set; }
    }
}
