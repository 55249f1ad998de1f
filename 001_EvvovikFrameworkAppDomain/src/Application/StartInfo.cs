using System;
using System.Collections.Generic;
using Evvovik.Framework.Plugin;

namespace Evvovik.Framework.Application.Interface
{
    /// <summary>
    /// The start flags and addresses. The plugin AppDomain writes them through a proxy and the
    /// program's domain reads them back, hence MarshalByRefObject.
    /// </summary>
    public class StartInfo : MarshalByRefObject
    {
        private readonly List<string> _frameworkExceptions = new List<string>();

        /// <summary>Addresses and ports start from the appSettings Evvovik:*IpAddress and Evvovik:*Port.</summary>
        public StartInfo(bool isServer)
        {
            IsServer = isServer;
            ServerIpAddress = SessionData.ServerIpAddress;
            ServerPort = SessionData.ServerPort > 0 ? SessionData.ServerPort : 11010;
            ClientIpAddress = SessionData.ClientIpAddress;
            ClientPort = SessionData.ClientPort > 0 ? SessionData.ClientPort : 11011;
        }

        public bool IsServer { get; private set; }
        public bool FrameworkHosting { get; set; }
        public bool IsStartedFramework { get; set; }
        public bool IsStartedFrameworkController { get; set; }
        public bool IsStartedAppdomainController { get; set; }
        public bool IsRegisteredApiController { get; set; }
        public bool IsRegisteredRegistryController { get; set; }
        public bool IsDiscovered { get; set; }
        public string ServerIpAddress { get; set; }
        public int ServerPort { get; set; }
        public string ClientIpAddress { get; set; }
        public int ClientPort { get; set; }

        public string[] FrameworkExceptions
        {
            get { lock (_frameworkExceptions) return _frameworkExceptions.ToArray(); }
        }

        /// <summary>Only the message crosses the AppDomain boundary, so a plugin's own exception type needs no loading here.</summary>
        public void AddFrameworkException(Exception exception)
        {
            lock (_frameworkExceptions) _frameworkExceptions.Add(exception.Message);
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
