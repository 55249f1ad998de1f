using System;
using System.Net;
using Newtonsoft.Json;

namespace Evvovik.Framework.Plugin
{
    /// <summary>
    /// PluginContext DTO Object
    /// </summary>
    class PluginContextDto
    {
        /// <summary>
        /// Executing assembly name
        /// </summary>
        [JsonProperty("aname")]
        public string AssemblyName { get; set; }
        /// <summary>
        /// Executing version
        /// </summary>
        [JsonProperty("ver")]
        public string Version { get; set; }

        /// <summary>
        /// Api of the service
        /// </summary>
        [JsonProperty("api", NullValueHandling = NullValueHandling.Ignore)]
        public Uri Api { get; set; }

        /// <summary>
        /// IP address of the service
        /// </summary>
        [JsonProperty("ip", NullValueHandling = NullValueHandling.Ignore)]
        public IPAddress Ip { get; set; }

        /// <summary>
        /// Port of the service
        /// </summary>
        [JsonProperty("port", NullValueHandling = NullValueHandling.Ignore)]
        public int? Port { get; set; }

        /// <summary>
        /// Ip of the webservice 
        /// </summary>
        [JsonProperty("srvip", NullValueHandling = NullValueHandling.Ignore)]
        public IPAddress ServerIp { get; set; }
        /// <summary>
        /// The port of the webservice
        /// </summary>
        [JsonProperty("srvport", NullValueHandling = NullValueHandling.Ignore)]
        public int? ServerPort { get; set; }

        /// <summary>
        /// Ip of the discovery service
        /// </summary>
        [JsonProperty("discip", NullValueHandling = NullValueHandling.Ignore)]
        public IPAddress DiscoveryIp { get; set; }

        /// <summary>
        /// Port of the discovery service
        /// </summary>
        [JsonProperty("discport")]
        public int DiscoveryPort { get; set; }

        /// <summary>
        /// Is Server
        /// </summary>
        public bool IsServer;

        /// <summary>
        /// Has the client been discoverd to the server
        /// </summary>
        [JsonProperty("discovered")]
        public bool Discovered;

        /// <summary>
        /// Guid of the service
        /// </summary>
        [JsonProperty("guid")]
        public Guid Guid = Guid.NewGuid();
    }
}
