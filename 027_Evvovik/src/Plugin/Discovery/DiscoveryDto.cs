namespace Evvovik.Plugin.Discovery
{
    using System;
    using System.Net;
    using Newtonsoft.Json;

    /// <summary>
    /// this class contains members discovery operation.
    /// </summary>
    internal class DiscoveryDto
    {
        /// <summary>
        /// Command / Identifier for Evvovik Discovery protocol
        /// </summary>
        [JsonProperty("cmd", Required = Required.Always)]
        public string Command { get; set; }

        /// <summary>
        /// Gets the API.
        /// </summary>
        /// <value>
        /// The API.
        /// </value>
        [JsonProperty("api", NullValueHandling = NullValueHandling.Ignore)]
        public Uri Api { get; set; }

        /// <summary>
        /// Gets the ip.
        /// </summary>
        /// <value>
        /// The ip.
        /// </value>
        [JsonProperty("ip", NullValueHandling = NullValueHandling.Ignore)]
        public IPAddress Ip { get; set; }

        /// <summary>
        /// Gets the port.
        /// </summary>
        /// <value>
        /// The port.
        /// </value>
        [JsonProperty("port", NullValueHandling = NullValueHandling.Ignore)]
        public int? Port { get; set; }

        /// <summary>
        /// Gets the version.
        /// </summary>
        /// <value>
        /// The version.
        /// </value>
        [JsonProperty("ver", NullValueHandling = NullValueHandling.Ignore)]
        public string Version { get; set; }

        /// <summary>
        /// Identifier for Evvovik Discovery Protocol
        /// </summary>
        [JsonProperty("id", Required = Required.Always)]
        public readonly string Identifier = "SIRECO";

        /// <summary>
        /// Sender GUID
        /// </summary>
        [JsonProperty("sen")]
        public Guid Sender { get; set; }

        /// <summary>
        /// Receiver GUID
        /// </summary>
        [JsonProperty("rec", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? Receiver { get; set; }
    }
}
