// Stand-in for the SignalR 2 server side (not served here): configuration and mapping.
namespace Microsoft.AspNet.SignalR
{
    public class HubConfiguration
    {
        public bool EnableDetailedErrors { get; set; }
    }
}

namespace Owin
{
    public static class SignalRExtensions
    {
        /// <summary>Serves the hubs under "/signalr".</summary>
        public static IAppBuilder MapSignalR(this IAppBuilder app, Microsoft.AspNet.SignalR.HubConfiguration configuration)
        {
            return app;
        }
    }
}
