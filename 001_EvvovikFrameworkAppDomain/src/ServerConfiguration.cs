using Owin;

namespace Evvovik.Framework.AppDomain
{
    /// <summary>
    /// OWIN startup of the server mode: the server serves its plugins through the same pipeline
    /// as the client (files, token, Web API, Swagger, SignalR).
    /// </summary>
    public class ServerConfiguration
    {
        public void Configuration(IAppBuilder appBuilder)
        {
            new ClientConfiguration().Configuration(appBuilder);
        }
    }
}
