/*
 * Listens on a multicast discovery socket, hands incoming discovery messages to a rule handler,
 * and can also send on that socket. StartReceiving runs a blocking loop that decodes each UTF-8
 * datagram as JSON into a DiscoveryDto. The loop drops messages stamped with this node's own Guid
 * and passes those with the expected identifier to IRule.ConsumeCommand. StopReceiving closes the
 * socket to unblock that loop and waits briefly for the loop to report that it has ended. The
 * Increment in StartReceiving is paired with the Decrement in StopReceiving.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using Evvovik.Framework.Plugin;
using System.Text;

namespace Evvovik.Plugin.Discovery
{
    public class Receiver
    {
        public Guid Guid { get; set; }
        private readonly IRule _rules;
        private UdpClient _udpClient;
        private readonly IPAddress _discoverIpAddress;
        /// <summary>
        /// Starts as any address with port 0, so Receive accepts datagrams from any source; each
        /// Receive overwrites it with the sender's endpoint.
        /// </summary>
        private IPEndPoint _endPoint;
        private readonly IPEndPoint _sendEndPoint;
        /// <summary>
        /// Set by the receive loop when it exits; StopReceiving polls it to see whether the loop
        /// has finished.
        /// </summary>
        private bool _isStopped;

        private readonly TaskWatchDog _watchDog = new TaskWatchDog();

        public Receiver(IRule rules, PluginContextDto ctx, NetUtility net)
        {
            _rules = rules;
            Guid = ctx.Guid;
            //Socket to Receive
            _udpClient = net.GetIpMulticastReceiver(ctx.Ip, ctx.DiscoveryIp, ctx.DiscoveryPort);
            _endPoint = new IPEndPoint(IPAddress.Any, 0);
            _sendEndPoint = new IPEndPoint(ctx.DiscoveryIp, ctx.DiscoveryPort);
            _discoverIpAddress = ctx.DiscoveryIp;
        }

        public void StartReceiving(CancellationToken ct, PluginContextDto ctx)
        {
            _watchDog.Increment();
            LoggerFactory.Trace("Start receiving {0}", ctx.Guid);
            _isStopped = false;

            while (!ct.IsCancellationRequested)
            {
                try
                {
                    // StopReceiving sets the client to null after its wait, which ends the loop
                    // when the token is never cancelled.
                    if (_udpClient == null)
                    {
                        // service was stopped.
                        break;
                    }
                    var buf = _udpClient.Receive(ref _endPoint);
                    string data = Encoding.UTF8.GetString(buf);
                    LoggerFactory.Trace("Receiving: " + data);
                    var msg = JsonConvert.DeserializeObject<DiscoveryDto>(data, new IpAddressConverter());

                    // Send stamps outgoing messages with this Guid, so this node's own multicast
                    // echoes are skipped here.
                    if (msg.Sender.Equals(Guid))
                    {
                        continue;
                    }
                    // Messages with any other identifier are ignored without logging.
                    if (msg.Identifier.Equals("SIRECO"))
                    {
                        _rules.ConsumeCommand(msg, ctx);
                    }
                }
                catch (Exception ex)
                {
                    // Closing the socket makes a blocked Receive throw; once cancellation is
                    // requested that exception is expected and not logged, and the loop condition
                    // then ends the loop.
                    if (!ct.IsCancellationRequested)
                    {
                        LoggerFactory.Fatal(ex);
                    }
                }
            }

            _isStopped = true;
            LoggerFactory.Trace("Stop receiving {0}", ctx.Guid);
        }

        public void Send(DiscoveryDto msg)
        {
            if (_udpClient == null)
            {
                return;
            }
            // Stamping the sender lets every Receiver that shares this Guid discard the message as
            // its own.
            msg.Sender = Guid;

            var jsonMsg = JsonConvert.SerializeObject(msg, new IpAddressConverter());
            // ToString with a culture returns the same string, so the bytes sent are the UTF-8
            // JSON that the receive loop decodes.
            var bytes = Encoding.UTF8.GetBytes(jsonMsg.ToString(CultureInfo.InvariantCulture));
            LoggerFactory.Trace("Discovery Send: {0}", jsonMsg);
            _udpClient.Send(bytes, bytes.Length, _sendEndPoint);
        }

        public void StopReceiving()
        {
            if (_udpClient == null)
            {
                return;
            }

            LoggerFactory.Trace("Receiving Socket is stopping");
            try
            {
                try
                {
                    // Leaving the group may fail, for example if the socket is already closed; the
                    // error is ignored so that Close still runs.
                    _udpClient.DropMulticastGroup(_discoverIpAddress);
                }
                catch (Exception)
                {
                    // ignored
                }
                _udpClient.Close();
                var loop = 0;
                // Polls at most five times at 50 ms, so the wait lasts at most about 250 ms before
                // the client is released anyway.
                while (!_isStopped && loop++ < 5)
                {
                    Thread.Sleep(50);
                }
                _udpClient = null;
                if (!_isStopped)
                {
                    LoggerFactory.Fatal("Receiving task doesn't stop");
                }
            }
            catch (Exception ex)
            {
                LoggerFactory.Fatal(ex);
            }
            finally
            {
                // Runs even when stopping fails, keeping this Decrement paired with the Increment
                // made in StartReceiving.
                _watchDog.Decrement();
            }
        }
    }
}
