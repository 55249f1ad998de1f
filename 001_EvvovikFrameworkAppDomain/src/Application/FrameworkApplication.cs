using System;
using System.Configuration;
using Evvovik.Framework.Application.Interface;
using Evvovik.Framework.Plugin;

namespace Evvovik.Framework.Application
{
    /// <summary>
    /// What the client and the server program have in common. The plugin AppDomain reads it
    /// through a proxy, hence MarshalByRefObject.
    /// </summary>
    public abstract class FrameworkApplication : MarshalByRefObject, IApplication
    {
        protected FrameworkApplication(string productName, string hostingAddress, string version, bool isServer)
        {
            ProductName = productName;
            HostingAddress = hostingAddress;
            Version = version;
            StartInfo = new StartInfo(isServer);
            var frameworkPort = WebApiHelper.GetIntValue(ConfigurationManager.AppSettings["Evvovik:FrameworkPort"]);
            FrameworkPort = frameworkPort > 0 ? frameworkPort : (isServer ? 11013 : 11012);
        }

        /// <summary>
        /// The framework controller has a port of its own: under Mono each AppDomain binds its own
        /// listener socket, so it cannot share the plugin AppDomain's port.
        /// </summary>
        public int FrameworkPort { get; private set; }

        public StartInfo StartInfo { get; private set; }
        public string ProductName { get; private set; }
        public string Version { get; private set; }
        public string HostingAddress { get; private set; }

        /// <summary>http://ip:port/hosting address, with the server's or the client's ip and port.</summary>
        public string AppDomainAddress
        {
            get { return GetAddress(StartInfo.IsServer ? StartInfo.ServerPort : StartInfo.ClientPort); }
        }

        public string FrameworkAddress
        {
            get { return GetAddress(FrameworkPort) + "/framework"; }
        }

        private string GetAddress(int port)
        {
            var ip = StartInfo.IsServer ? StartInfo.ServerIpAddress : StartInfo.ClientIpAddress;
            return string.Format("http://{0}:{1}/{2}", string.IsNullOrEmpty(ip) ? "localhost" : ip, port, HostingAddress);
        }

        public string ConfigurationUri
        {
            get { return AppDomainAddress + "/configuration"; }
        }

        public string AppDataFolder
        {
            get { return WebApiHelper.CommonAppDataFolder(StartInfo.IsServer ? WebApiHelper.ApplicationEnum.Server : WebApiHelper.ApplicationEnum.Launcher); }
        }

        public string HostingError { get; set; }
        public string ServicesRegistered { get; set; }
        public string StartingText { get; set; }
        public string StoppingText { get; set; }

        public abstract bool? GetFrameworkResult(out string message);

        /// <summary>Null with the hosting or start error when the framework did not start.</summary>
        protected bool? GetStartError(string notStartedText, out string message)
        {
            message = StartInfo.FrameworkHosting && !StartInfo.IsStartedAppdomainController ? HostingError : notStartedText;
            return null;
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
