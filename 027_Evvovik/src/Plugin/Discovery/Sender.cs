/*
 * Sends DiscoveryDto messages as UTF-8 JSON to the multicast discovery group, using a client from
 * NetUtility that has joined the group on the local interface. Send stamps this instance's Guid so
 * receivers can drop their own messages. Stop leaves the group, closes the client and clears it.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;
using Evvovik.Framework.Plugin;

namespace Evvovik.Plugin.Discovery
{
    internal class Sender
    {
        private UdpClient _udpClient;
        private readonly IPEndPoint _endPoint;
        private readonly IPAddress _discoverIpAddress;

        public Guid Guid { get; set; }

        public Sender(PluginContextDto ctx, NetUtility net)
        {
            Guid = ctx.Guid;
            _udpClient = net.GetIpMulticastSender(ctx.Ip, ctx.DiscoveryIp, ctx.DiscoveryPort);
            _endPoint = new IPEndPoint(ctx.DiscoveryIp, ctx.DiscoveryPort);
            _discoverIpAddress = ctx.DiscoveryIp;

            if (_udpClient.Client.Connected)
            {
                LoggerFactory.Trace("IsConnected {0}", ctx.Guid);
            }            
        }

        public void Send(DiscoveryDto msg)
        {
            msg.Sender = Guid;
            var str = JsonConvert.SerializeObject(msg, new IpAddressConverter());
            var bytes = Encoding.UTF8.GetBytes(str.ToString(CultureInfo.InvariantCulture));

            LoggerFactory.Trace("Discovery Send: {0}", str);
			// Send must not run after Stop, because the client is null by then.
			_udpClient.Send(bytes, bytes.Length, _endPoint);
        }

        public void Stop()
        {
            LoggerFactory.Trace("Sender Socket is stopped");
            // A second Stop returns here; the trace above is written either way.
            if (_udpClient == null)
            {
                return;
            }
            try
            {
                try
                {
                    // A failure to leave the group is ignored so that the client is still closed.
                    _udpClient.DropMulticastGroup(_discoverIpAddress);
                }
                catch (Exception)
                {
                }

                _udpClient.Close();
                _udpClient = null;
            }
            catch (Exception ex)
            {
                LoggerFactory.Fatal(ex);
            }
        }
    }
}
