/*
 * Process-wide static settings for a plugin host. The static constructor loads multicast, server
 * and client endpoints from appSettings, and callers set the discovery flags, display name and
 * loaded plugin collections. MulticastAddress and MulticastPort fill in built-in defaults lazily
 * when unset. IsIpAddressValid checks a configured address against the host's IPv4 addresses from
 * GetIpAddresses and swaps in the first one when there is no match.
 */
namespace Evvovik.Framework.Plugin
{
   using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.NetworkInformation;
    using System.Net.Sockets;
    using System.Web.Http;

    using Evvovik.Framework.Plugin.Data;

    public class SessionData
    {
        #region Static Fields

        private static string _multicastAddress;

        private static int _multicastPort;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Runs once before any static member is first used; the assignments to MulticastAddress
        /// and MulticastPort only store raw values, and the getters apply the defaults.
        /// </summary>
        static SessionData()
        {
            MulticastAddress = ConfigurationManager.AppSettings["Evvovik:MulticastAddress"];
            MulticastPort = WebApiHelper.GetIntValue(ConfigurationManager.AppSettings["Evvovik:MulticastPort"]);

            ServerIpAddress = ConfigurationManager.AppSettings["Evvovik:ServerIpAddress"];
            ServerPort = WebApiHelper.GetIntValue(ConfigurationManager.AppSettings["Evvovik:ServerPort"]);
            // ServerName is fixed here and has no public setter.
            ServerName = "sironaserver";

            ClientIpAddress = ConfigurationManager.AppSettings["Evvovik:ClientIpAddress"];
            ClientPort = WebApiHelper.GetIntValue(ConfigurationManager.AppSettings["Evvovik:ClientPort"]);
        }

        #endregion

        #region Public Properties

        public static bool DiscoveryAutoMode { get; set; }

        public static bool IsServerFound { get; set; }

        public static string DisplayName { get; set; }

        public static string MulticastAddress
        {
            get
            {
                // A null or empty value, from config or a later set, is replaced by the built-in
                // group address and stored, so later reads skip this check.
                if (string.IsNullOrEmpty(_multicastAddress))
                {
                    _multicastAddress = "239.0.0.222";
                }
                return _multicastAddress;
            }
            set
            {
                _multicastAddress = value;
            }
        }

        public static int MulticastPort
        {
            get
            {
                // Zero or negative counts as unset; it is replaced by 2222 and stored for later
                // reads.
                if (_multicastPort <= 0)
                {
                    _multicastPort = 2222;
                }
                return _multicastPort;
            }
            set
            {
                _multicastPort = value;
            }
        }

        public static int ServerPort { get; set; }

        public static int ClientPort { get; set; }

        public static string ServerName { get; private set; }

        public static string ClientIpAddress { get; set; }

        public static string ServerIpAddress { get; set; }

        public static bool IsServer { get; set; }

        public static string ApplicationName { get; set; }

        public static IEnumerable<IHttpServicePlugin> WebservicePlugins { get; set; }

        public static IEnumerable<IPlugin> InfrastructurePlugins { get; set; }

        public static Dictionary<IUiPlugin, UiPluginMetadataDto> UiPlugins { get; set; }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Resolves this machine's own host name and keeps only its IPv4 addresses, minus one fixed
        /// address excluded by the filter; the order is the one DNS returns.
        /// </summary>
        public static IList<IPAddress> GetIpAddresses()
        {
            var hostName = Dns.GetHostName();
            var ipAddresses = Dns.GetHostEntry(hostName).AddressList;
            var lanIpAddresses = ipAddresses.Where(a => a.AddressFamily == AddressFamily.InterNetwork && a.ToString() != "192.168.232.1")
               .ToList();

            return lanIpAddresses;
        }

        public static bool IsIpAddressValid(ref string ipAddress)
        {
            var ipv4Addresses = GetIpAddresses();

            if (!string.IsNullOrEmpty(ipAddress))
            {
                foreach (var ip in ipv4Addresses)
                {
                    if (ip.ToString() == ipAddress)
                    {
                        WebApiHelper.Logger.Trace("IP address is valid {0}", ipAddress);
                        return true;
                    }
                }
            }

            var ipAddr = ipv4Addresses.FirstOrDefault();

            if (ipAddr != null)
            {
                var address = ipAddr.ToString();
                WebApiHelper.Logger.Trace(
                    "IP address {0} is invalid, taking first IP address from list {1}", ipAddress, address);

                ipAddress = address;
            }
            else
            {
                // kein ip adapter gefunden zur Verfügung gefunden
                // es ist nicht möglich via Discovery-Mechanmus (multicast) und auf Smart-Devices durck
                // das Blockieren von UDP-Pakte zu erkennen ob ein Server läuft
                return false;
            }

            return true;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Finds the first adapter whose unicast addresses include address, and that adapter alone
        /// decides the result: it is rejected when its name or description contains the text tested
        /// below. Returns false when no adapter has the address.
        /// </summary>
        private static bool CheckIpAddress(IEnumerable<NetworkInterface> ethernetAdapters, IPAddress address)
        {
            foreach (var adapter in ethernetAdapters)
            {
                var ipProperties = adapter.GetIPProperties();
                var unicastIpAddressInformations = ipProperties.UnicastAddresses;
                var ipAddressInformations = unicastIpAddressInformations.Where(m => m.Address.Equals(address));

                if (ipAddressInformations.Any())
                {
                    if (adapter.Name.Contains("VirtualBox") ||
                        adapter.Description.Contains("VirtualBox"))
                    {
                        return false;
                    }
                    return true;
                }
            }

            return false;
        }

        #endregion
    }
}
