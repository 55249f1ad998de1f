// Written from its caller (LauncherController.LoadConfig: the launcher's Guid): a string that is the
// same on every start of this machine and differs between machines.
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Security.Cryptography;
using System.Text;

namespace Evvovik.Launcher.Plugin.CerecService
{
    internal static class HwFingerPrint
    {
        private static string _value;

        /// <summary>
        /// The machine name and the hardware (MAC) addresses of the network adapters, hashed and
        /// written as a Guid.
        /// </summary>
        public static string Value()
        {
            if (_value != null)
            {
                return _value;
            }

            var addresses = NetworkInterface.GetAllNetworkInterfaces()
                .Where(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback)
                .Select(n => n.GetPhysicalAddress().ToString())
                .Where(a => a.Length > 0)
                .OrderBy(a => a, StringComparer.Ordinal);
            var text = Environment.MachineName + "|" + string.Join("|", addresses);
            using (var md5 = MD5.Create())
            {
                _value = new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(text))).ToString();
            }

            return _value;
        }
    }
}
