/*
 * Listens on a multicast discovery group, decodes each datagram as UTF-8 JSON into a DiscoveryDto,
 * and hands messages from other senders with a fixed identifier to the rules. StartReceiving
 * blocks its calling thread in a loop. StopReceiving closes the socket to break the blocking
 * receive, waits briefly for the loop to report that it has ended, and then drops the client. The
 * two methods share _udpClient and _isStopped, and the watchdog count raised at start is lowered
 * at stop.
 */
using System;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Evvovik.Framework.Plugin;

namespace Evvovik.Plugin.Discovery
{
    internal class Receiver
    {
        private readonly IRule _rules;
        private UdpClient _udpClient;
        private readonly IPAddress _discoverIpAddress;
        /// <summary>
        /// Receive takes this by ref and overwrites it with each datagram's source endpoint.
        /// </summary>
        private IPEndPoint _endPoint;
        private readonly IPEndPoint _sendEndPoint;
        private bool _isStopped;
        public Guid Guid { get; set; }
        private readonly TaskWatchDog _watchDog = new TaskWatchDog();

        public Receiver(IRule rules, PluginContextDto ctx, NetUtility net)
        {
            _rules = rules;
            Guid = ctx.Guid;

            _udpClient = net.GetIpMulticastReceiver(ctx.Ip, ctx.DiscoveryIp, ctx.DiscoveryPort);
            _endPoint = new IPEndPoint(IPAddress.Any, 0);

            // Sends from this object go to the group address and port, not back to a datagram's
            // source.
            _sendEndPoint = new IPEndPoint(ctx.DiscoveryIp, ctx.DiscoveryPort);
            _discoverIpAddress = ctx.DiscoveryIp;            
        }
      
        public void StartReceiving(CancellationToken ct, PluginContextDto ctx)
        {
            _watchDog.Increment();
            LoggerFactory.Trace("Start receiving {0}", ctx.Guid);
            _isStopped = false;
            // Exits on cancellation, or at the null check below once StopReceiving has cleared the
            // client.
            while (!ct.IsCancellationRequested)
            {
                try
                {
                    if (_udpClient == null)
                    {
                        break;
                    }

                    // Blocks until a datagram arrives. Closing the socket from StopReceiving makes
                    // this throw, and the catch below absorbs it.
                    byte[] bytes = _udpClient.Receive(ref _endPoint);

                    string str = Encoding.UTF8.GetString(bytes);
                    
                    LoggerFactory.Trace("Receiving: " + str);

                    var dto = JsonConvert.DeserializeObject<DiscoveryDto>(str, new IpAddressConverter());

                    // Datagrams carrying this instance's Guid were sent by it and are skipped.
                    if (dto.Sender.Equals(Guid))
                    {
                        continue;
                    }
                    if (dto.Identifier.Equals("SIRECO"))
                    {
                        _rules.ConsumeCommand(dto, ctx);
                    }
                }
                catch (Exception ex)
                {
                    // Errors after cancellation come from the shutdown and are not logged; other
                    // errors are logged and the loop continues.
                    if (!(ct.IsCancellationRequested))
                    {
                        LoggerFactory.Fatal(ex);
                    }
                }
            }			
            // StopReceiving polls this flag to learn that the loop has ended.
            _isStopped = true;
            
            LoggerFactory.Trace("Stop receiving {0}", ctx.Guid);
        }
    
		public void Send(DiscoveryDto msg)
        {
            if (_udpClient == null)
            {
                return;
            }
            // Stamping the Guid lets receivers, including this one, skip their own messages.
            msg.Sender = Guid;
            
            var str = JsonConvert.SerializeObject(msg, new IpAddressConverter());
            var bytes = Encoding.UTF8.GetBytes(str.ToString(CultureInfo.InvariantCulture));

            LoggerFactory.Trace("Discovery Send: {0}", str);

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
                    _udpClient.DropMulticastGroup(_discoverIpAddress);
                }
                catch (Exception)
                {
                }
                _udpClient.Close();

                var count = 0;
                // The test count++ < 5 allows at most five 50 ms waits, about 250 ms in all,
                // before the loop is given up on.
                while (!_isStopped && count++ < 5)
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
                // Balances the Increment in StartReceiving. It runs even when closing fails, but
                // not when _udpClient was already null on entry.
                _watchDog.Decrement();
            }
        }
    }
}
