/*
 * Sends discovery messages as UTF-8 JSON to the multicast group and port taken from the plugin
 * context, using a socket that NetUtility builds for the context's local address. Each message is
 * stamped with the context Guid, the same Guid a Receiver built from that context uses to skip its
 * own traffic. Stop leaves the group and closes the socket.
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
    public class Sender
    {
        public Guid Guid { get; set; }
        private UdpClient _udpClient;
        private readonly IPEndPoint _endPoint;
        private readonly IPAddress _discoverIpAddress;

        public Sender(PluginContextDto ctx, NetUtility net)
        {
            Guid = ctx.Guid;
            //Socket to Send
            _udpClient = net.GetIpMulticastSender(ctx.Ip, ctx.DiscoveryIp, ctx.DiscoveryPort);
            _endPoint = new IPEndPoint(ctx.DiscoveryIp, ctx.DiscoveryPort);
            _discoverIpAddress = ctx.DiscoveryIp;

            // This check only logs; construction continues whether or not the socket reports it is
            // connected.
            if (_udpClient.Client.Connected)
            {
                LoggerFactory.Trace("IsConnected {0}", ctx.Guid);
            }
        }

        public void Send(DiscoveryDto msg)
        {
            // Overwrites any Sender the caller set, so receivers can tell where the message came
            // from.
            msg.Sender = Guid;

            var jsonMsg = JsonConvert.SerializeObject(msg, new IpAddressConverter());
            var bytes = Encoding.UTF8.GetBytes(jsonMsg.ToString(CultureInfo.InvariantCulture));
            LoggerFactory.Trace("Discovery Send: {0}", jsonMsg);
            _udpClient.Send(bytes, bytes.Length, _endPoint);
        }

        public void Stop()
        {
            LoggerFactory.Trace("Sender Socket is stopped");
            if (_udpClient == null)
            {
                return;
            }
            try
            {
                try
                {
                    // A failure to leave the group is ignored so the socket is still closed.
                    _udpClient.DropMulticastGroup(_discoverIpAddress);
                }
                catch (Exception)
                {
                    // ignored
                }
                _udpClient.Close();
                // Setting the client to null makes a repeated Stop return at the null check above.
                _udpClient = null;
            }
            catch (Exception ex)
            {
                LoggerFactory.Fatal(ex);
            }
        }
    }
}
