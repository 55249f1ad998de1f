// Stand-in for Microsoft.Owin.Hosting.WebApp (Katana is not served here): an HttpListener on the
// given address runs the startup class's Configuration(IAppBuilder) pipeline for each request.
using System;
using System.Net;
using System.Threading.Tasks;
using Owin;

namespace Microsoft.Owin.Hosting
{
    public static class WebApp
    {
        public static IDisposable Start<TStartup>(string url)
        {
            var prefix = url.TrimEnd('/') + "/";
            var builder = new AppBuilder();
            var startup = Activator.CreateInstance<TStartup>();
            // Only a public Configuration(IAppBuilder) is found; without one this throws
            // NullReferenceException rather than Katana's own startup error.
            typeof(TStartup).GetMethod("Configuration", new[] { typeof(IAppBuilder) }).Invoke(startup, new object[] { builder });
            var listener = new HttpListener();
            listener.Prefixes.Add(prefix);
            listener.Start();
            var pathBase = new Uri(prefix.Replace("://+", "://localhost").Replace("://*", "://localhost")).AbsolutePath;
            Task.Run(() => Listen(listener, builder, pathBase));
            return new Server(listener);
        }

        private static async Task Listen(HttpListener listener, AppBuilder builder, string pathBase)
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    return;
                }
                var _ = Task.Run(() => Handle(context, builder, pathBase));
            }
        }

        private static async Task Handle(HttpListenerContext context, AppBuilder builder, string pathBase)
        {
            try
            {
                await builder.Invoke(new OwinContext(context, pathBase)).ConfigureAwait(false);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                try { context.Response.StatusCode = 500; } catch (Exception) { }
            }
            finally
            {
                try { context.Response.Close(); } catch (Exception) { }
            }
        }

        private sealed class Server : IDisposable
        {
            private readonly HttpListener _listener;

            public Server(HttpListener listener)
            {
                _listener = listener;
            }

            public void Dispose()
            {
                _listener.Stop();
                _listener.Close();
            }
        }
    }
}
