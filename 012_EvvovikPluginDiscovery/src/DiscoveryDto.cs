using System;
using System.Net;
using Newtonsoft.Json;

namespace Evvovik.Plugin.Discovery
{
    /// <summary>
    /// Wire format of one discovery message as JSON. Reading fails when "cmd" or "id" is absent,
    /// and properties marked Ignore are left out when null.
    /// </summary>
    public class DiscoveryDto
    {
        /// <summary>
        /// Single character message command.
        /// </summary>
        [JsonProperty("cmd", Required = Required.Always)]
        public string Command { get; set; }

        /// <summary>
        /// Host uri eg. http://serveripaddress:12444
        /// </summary>
        [JsonProperty("api", NullValueHandling = NullValueHandling.Ignore)]
        public Uri Api { get; set; }

        /// <summary>
        /// StorageHost IPAddress (when not set use sender source address)
        /// </summary>
        [JsonProperty("ip", NullValueHandling = NullValueHandling.Ignore)]
        public IPAddress Ip { get; set; }

        /// <summary>
        /// Omitted from the JSON when null. Sender, by contrast, is always written and is
        /// Guid.Empty when unknown.
        /// </summary>
        [JsonProperty("port", NullValueHandling = NullValueHandling.Ignore)]
        public int? Port { get; set; }

        /// <summary>
        /// Sensor firmware version.
        /// </summary>
        [JsonProperty("ver", NullValueHandling = NullValueHandling.Ignore)]
        public string Version { get; set; }

        /// <summary>
        /// Last valid Id from the sender.
        /// Zero when unknown.
        /// </summary>
        [JsonProperty("sen")]
        public Guid Sender { get; set; }

        /// <summary>
        /// Unique message id for confirmation.
        /// Zero for request messages.
        /// </summary>
        [JsonProperty("rec", NullValueHandling = NullValueHandling.Ignore)]
        public Guid? Receiver { get; set; }

        /// <summary>
        /// Unique protocol identifier.
        /// </summary>
        [JsonProperty("id", Required = Required.Always)] public readonly string Identifier = "SIRECO";
    }
}
