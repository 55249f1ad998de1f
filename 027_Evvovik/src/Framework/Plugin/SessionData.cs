using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;

namespace Evvovik.Framework.Plugin
{
    class SessionData
    {
        #region fields

        private static string _multicastAddress;
        private static int _multicastPort;

        #endregion

        #region ctor

        /// <summary>
        /// Assigning through the properties means missing or empty settings fall back on the next
        /// read. ServerPort and ClientPort have no fallback.
        /// </summary>
        static SessionData()
        {
            MulticastAddress = ConfigurationManager.AppSettings["Evvovik:MulticastAddress"];
            MulticastPort = WebApiHelper.GetIntValue(ConfigurationManager.AppSettings["Evvovik:MulticastPort"]);
            ServerIpAddress = ConfigurationManager.AppSettings["Evvovik:ServerIpAddress"];
            ServerPort = WebApiHelper.GetIntValue(ConfigurationManager.AppSettings["Evvovik:ServerPort"]);
            ServerName = "sironaserver";
            ClientIpAddress = ConfigurationManager.AppSettings["Evvovik:ClientIpAddress"];
            ClientPort = WebApiHelper.GetIntValue(ConfigurationManager.AppSettings["Evvovik:ClientPort"]);
        }

        #endregion

        #region properties

        public static bool DiscoveryAutoMode { get; set; }

        public static bool IsServerFound { get; set; }

        public static string DisplayName { get; set; }

        public static string MulticastAddress
        {
            // The default is stored on first read, so a null or empty value set later is replaced
            // again on the next read.
            get
            {
                if (string.IsNullOrEmpty(_multicastAddress))
                {
                    _multicastAddress = "239.0.0.222";
                }
                return _multicastAddress;
            }
            set { _multicastAddress = value; }
        }

        public static int MulticastPort
        {
            get
            {
                // Zero or negative values, including later assignments, become 2222 on read.
                if (_multicastPort <= 0)
                {
                    _multicastPort = 2222;
                }
                return _multicastPort;
            }
            set { _multicastPort = value; }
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

        public static Dictionary<IUiPlugin, Data.UiPluginMetadataDto> UiPlugins { get; set; }

        #endregion

        #region methods

        public static IList<IPAddress> GetIpAddresses()
        {
            var strHostName = Dns.GetHostName();
            var iphostentry = Dns.GetHostEntry(strHostName);
            // Keeps only IPv4 addresses and drops one fixed address, so neither can become the
            // fallback chosen in IsIpAddressValid.
            var defaultValue = iphostentry.AddressList.Where(a => a.AddressFamily == AddressFamily.InterNetwork && a.ToString() != "192.168.232.1").ToList();
            return defaultValue;
        }
        /// <summary>
        /// Returns true even when the given address was replaced; false only when no local IPv4
        /// address remains. A null, empty or unknown value is overwritten with the first address.
        /// </summary>
        public static bool IsIpAddressValid(ref string ipAddress)
        {
            var addresses=GetIpAddresses();
            if (!string.IsNullOrEmpty(ipAddress) )
            {
                foreach (var address in addresses)
                {
                    // Compares text forms, so the configured value must match IPAddress.ToString()
                    // exactly.
                    if (address.ToString() == ipAddress)
                    {
                        WebApiHelper.Logger.Trace("IP address is valid {0}", ipAddress);
                        return true;
                    }
                }
            }
            var firstAddress = addresses.FirstOrDefault();
            if (firstAddress != null)
            {
                var addr = firstAddress.ToString();
                WebApiHelper.Logger.Trace("IP address {0} is invalid, taking first IP address from list {1}", ipAddress, addr);
                ipAddress = addr;
            }
            else
            {
                return false;
            }
            
            return true;
        }

        private static bool CheckIpAddress(IEnumerable<NetworkInterface> ethernetAdapters, IPAddress address)
        {
            foreach (NetworkInterface adapter in ethernetAdapters)
            {
                IPInterfaceProperties properties = adapter.GetIPProperties();
                UnicastIPAddressInformationCollection ipAddresses = properties.UnicastAddresses;
                // The first adapter holding the address decides the result; a VirtualBox match is
                // never overridden by a later adapter.
                var addrs = ipAddresses.Where(m => m.Address.Equals(address));
                if ( addrs.Any())
                {
                    // Contains is case-sensitive, so "virtualbox" would not be excluded.
                    if (adapter.Name.Contains("VirtualBox") ||
                        adapter.Description.Contains("VirtualBox"))
                        return false;
                    return true;
                }
            }
            return false;
        }
        #endregion


    }
}
