/*
 * Feeds discovery messages straight to ClientRule, without any network, to show that a shutdown
 * from an address other than the discovered server neither raises the lost event nor clears
 * Discovered.
 */
using System.Net;
using Evvovik.Framework.Plugin;
using Evvovik.Plugin.Discovery;
using Xunit;

namespace Evvovik.Tests.Discovery
{
    public class ClientRuleTest
    {
        private static readonly IPAddress Loopback = IPAddress.Parse("127.0.0.1");

        /// <summary>On this machine only loopback is allowed, so the subnet check is left out.</summary>
        private class AnyNet : NetUtility
        {
            public override bool? IsIpAddressLocal(IPAddress local, IPAddress remote)
            {
                return null;
            }
        }

        [Fact]
        public void ShutdownOfAnotherServerIsIgnored()
        {
            var rule = new ClientRule(new AnyNet());
            var lost = 0;
            rule.RaiseServerLostEvent += (s, e) => lost++;
            var ctx = new PluginContextDto { Ip = Loopback };
            rule.ConsumeCommand(new DiscoveryDto { Command = Command.Acknowledge, Ip = Loopback, Port = 11010 }, ctx);
            Assert.True(ctx.Discovered);

            rule.ConsumeCommand(new DiscoveryDto { Command = Command.ServerShutdown, Ip = IPAddress.IPv6Loopback }, ctx);
            Assert.Equal(0, lost);
            Assert.True(ctx.Discovered);

            rule.ConsumeCommand(new DiscoveryDto { Command = Command.ServerShutdown, Ip = Loopback }, ctx);
            Assert.Equal(1, lost);
            Assert.False(ctx.Discovered);
        }
    }
}
