using System;
using System.Net.Http;
using System.Threading;
using Evvovik.Tests.Launcher;

namespace Evvovik.Tests.CerecService
{
    /// <summary>
    /// The launcher answers on its framework port before the plugin AppDomain serves its plugins:
    /// waits (up to a minute) until the plugins' address answers.
    /// </summary>
    internal static class PluginDomain
    {
        public static void WaitUntilServing(LauncherFixture launcher)
        {
            for (var i = 0; i < 120; i++)
            {
                try
                {
                    if (launcher.Client.GetAsync(LauncherFixture.AppDomainAddress + "api/launcher").Result.IsSuccessStatusCode) return;
                }
                catch (AggregateException)
                {
                }
                Thread.Sleep(500);
            }
        }
    }
}
