// Stand-in for the SignalR 2 server side (not served here): configuration and mapping.
using System;
using Microsoft.AspNet.SignalR;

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
        public static IAppBuilder MapSignalR(this IAppBuilder app, HubConfiguration configuration)
        {
            HubDispatcher.EnableDetailedErrors = configuration.EnableDetailedErrors;
            return app.Use(async (context, next) =>
            {
                if (!context.Path.StartsWith("/signalr/", StringComparison.OrdinalIgnoreCase))
                {
                    await next();
                    return;
                }
                try
                {
                    // A request for "hubs" ends in a 404 here, while SignalR answers it with the
                    // generated JavaScript proxy.
                    await HubDispatcher.Process(context, context.Path.Substring("/signalr/".Length).TrimEnd('/'));
                }
                catch (System.Web.HttpException e)
                {
                    context.Response.StatusCode = e.GetHttpCode();
                    context.Response.StatusDescription = e.Message.Length > 100 ? e.Message.Substring(0, 100) : e.Message;
                }
            });
        }
    }
}
