/*
 * Reports machine details to web clients. GET info builds a new SystemInfoDto on each request from
 * environment variables, the registry, ComputerInfo and the network interfaces, and GET isserver
 * returns the SessionData flag. The network speed is not read on its own: GetNetworkAdapter sets
 * it as a side effect, so it must run before NetworkSpeed is read. NetworkSpeedTest stays at its
 * placeholder text.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Web.Http;
using Microsoft.VisualBasic.Devices;
using Microsoft.Win32;
using Evvovik.Framework.Plugin;

namespace Evvovik.Plugin.System
{
    public class SystemInfoDto
    {
        public string CpuType { get; set; }

        public string OsVersion { get; set; }

        public string RamSize { get; set; }

        public string DotNetVersion { get; set; }

        public string SystemType { get; set; }

        public string ComputerName { get; set; }

        public string Domain { get; set; }

        public string NetworkAdapter { get; set; }

        public string NetworkSpeed { get; set; }

        public string NetworkSpeedTest { get; set; }
    }

    [RoutePrefix("api")]
    public class SystemInfoController : WebServiceBaseController
    {
        private const string Route = "system";

        public SystemInfoController()
            : base(false)
        {
        }

        protected override void LoadConfig()
        {
            var type = GetType();
            Name = type.Name;
            VersionNumber = AssemblyVersion(type);

            NetworkSpeedTest = "-- MBit/s";
            NetworkSpeed = "-- MBit/s";
        }

        [HttpGet]
        [Route(Route + "/info")]
        public SystemInfoDto GetConfiguration()
        {
            // Object initializers assign in the order written, so GetNetworkAdapter refreshes
            // NetworkSpeed before it is copied. Moving NetworkSpeed above NetworkAdapter would
            // return the previous request's value.
            var info = new SystemInfoDto
            {
                CpuType = GetProzessor(),
                OsVersion = GetOsVersion(),
                RamSize = GetRamSize(),
                DotNetVersion = GetDotNetFramework(),
                SystemType = GetSystemType(),
                ComputerName = GetComputerName(),
                Domain = GetDomain(),
                NetworkAdapter = GetNetworkAdapter(),
                NetworkSpeed = NetworkSpeed,
                NetworkSpeedTest = NetworkSpeedTest
            };

            return info;
        }

        [HttpGet]
        [Route(Route + "/isserver")]
        public bool IsServer()
        {
            return SessionData.IsServer;
        }

        private string NetworkSpeed { get; set; }

        /// <summary>
        /// Static, so it is shared by all instances; the shown code only ever sets it to "--
        /// MBit/s".
        /// </summary>
        private static string NetworkSpeedTest { get; set; }

        private string GetNetworkSpeedTest()
        {
            NetworkSpeedTest = "-- MBit/s";
            return NetworkSpeedTest;
        }

        /// <summary>
        /// Picks the Ethernet adapter that owns the server IP (on a server) or the client IP
        /// (otherwise) and returns its description. When several adapters match, the last one wins,
        /// and when none matches it returns "-" with the speed also "-".
        /// </summary>
        private string GetNetworkAdapter()
        {
            var networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            var networkInterface = networkInterfaces.Where(
                s => s.NetworkInterfaceType == NetworkInterfaceType.Ethernet);
            var serverIp = SessionData.IsServer ? SessionData.ServerIpAddress : SessionData.ClientIpAddress;
            var name = "-";
            NetworkSpeed = "-";
            try
            {
                foreach (var actualNetworkInterface in networkInterface)
                {
                    var adapterProperties = actualNetworkInterface.GetIPProperties();
                    var op = adapterProperties.UnicastAddresses;
                    // Compares addresses as text, so a match needs exactly the same string form as
                    // the SessionData value.
                    var query = from IPAddresses in op where IPAddresses.Address.ToString() == serverIp select IPAddresses;

                    if (query.Count() > 0)
                    {
                        name = actualNetworkInterface.Description;
                        // Speed is in bits per second, so dividing by 1,000,000 gives Mbit/s.
                        var speed = actualNetworkInterface.Speed / 1000000.0;
                        // Values above 100 Mbit/s are shown in Gbit/s: 1,000,000,000 bps gives
                        // 1000 Mbit/s, then 1 and "1 GBit/s", while exactly 100 stays "100
                        // MBit/s". The "#" format rounds to whole numbers.
                        if (speed > 100)
                        {
                            NetworkSpeed = string.Format("{0:#} GBit/s", speed / 1000.0);
                        }
                        else
                        {
                            NetworkSpeed = string.Format("{0:#} MBit/s", speed);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // The exception is logged at debug level, and whatever name and speed were found
                // before it are kept.
                WebApiHelper.Logger.Debug(ex);
            }

            return name;
        }

        private static string GetDomain()
        {
            // GetEnvironmentVariable returns null when the variable is unset, so Domain can be
            // null in the response.
            return Environment.GetEnvironmentVariable("USERDNSDOMAIN");
        }

        private static string GetSystemType()
        {
            var systemtype = Environment.Is64BitOperatingSystem
                                 ? "64 Bit-OS System"
                                 : "32 Bit-OS System";
            return systemtype;
        }

        private static string GetComputerName()
        {
            return Environment.GetEnvironmentVariable("COMPUTERNAME");
        }

        /// <summary>
        /// Returns the last subkey name under the 32-bit view of HKLM\SOFTWARE\Microsoft\Updates
        /// that contains ".NET Framework", in the order the registry returns them. The result is
        /// that key name, not a parsed version. It falls back to "4.0" when the key or a matching
        /// subkey is missing.
        /// </summary>
        private static string GetDotNetFramework()
        {
            var defaultVersion = new Version(4, 0);
            var type = string.Empty;
            using (var ndpKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry32).OpenSubKey(@"SOFTWARE\Microsoft\Updates"))
            {
                if (ndpKey != null)
                {
                    var subKeyNames = ndpKey.GetSubKeyNames();

                    type = subKeyNames
                        .Where(s => s.Contains(".NET Framework"))
                        .LastOrDefault();
                }

                if (string.IsNullOrEmpty(type))
                {
                    return defaultVersion.ToString();
                }
                return type;
            }
        }

        private static string GetOsVersion()
        {
            var myComputerInformation = new ComputerInfo();
            var fullOsName = myComputerInformation.OSFullName;
            var servicePack = Environment.OSVersion.ServicePack;
            // Produces "<OS name>, <service pack>"; an empty service pack leaves a trailing ", ".
            var osVersion = string.Format("{0}, {1}", fullOsName.TrimEnd(), servicePack);
            return osVersion;
        }

        private string GetProzessor()
        {
            // Reads the name string of the first processor only; it returns an empty string when
            // the key is absent.
            using (RegistryKey processor_name = Registry.LocalMachine.OpenSubKey(@"HARDWARE\DESCRIPTION\System\CentralProcessor\0"))
            {
                if (processor_name != null)
                {
                    object value = processor_name.GetValue("ProcessorNameString");
                    return value.ToString();
                }
            }
            return string.Empty;
        }

        private string GetRamSize()
        {
            // 1073741824 bytes is 2^30, so 17,179,869,184 bytes gives 16 and "16 GB", rounded to a
            // whole number.
            const double gb2 = 1073741824;
            var myComputerInformation = new ComputerInfo();
            var installedMemory = myComputerInformation.TotalPhysicalMemory;
            var ramSize = string.Format("{0:#} GB", installedMemory / gb2);
            return ramSize;
        }
    }
}
