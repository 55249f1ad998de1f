/*
 * Describes one plugin instance for discovery under short JSON names. Null address and port
 * members are omitted, while "aname", "ver", "discport", "guid" and "discovered" are always
 * written. Guid starts as a fresh random value for each instance and is overwritten on
 * deserialization.
 */
namespace Evvovik.Framework.Plugin
{
    using System;
    using System.Net;

    using Newtonsoft.Json;

    public class PluginContextDto
    {
        #region Fields

        /// <summary>
        /// A public field without JsonProperty, so Json.NET's default contract still serializes it
        /// under the name "IsServer".
        /// </summary>
        public bool IsServer;

        #endregion

        #region Public Properties

        [JsonProperty("aname")]
        public string AssemblyName { get; set; }

        [JsonProperty("ver")]
        public string Version { get; set; }

        [JsonProperty("api", NullValueHandling = NullValueHandling.Ignore)]
        public Uri Api { get; set; }

        [JsonProperty("ip", NullValueHandling = NullValueHandling.Ignore)]
        public IPAddress Ip { get; set; }

        [JsonProperty("port", NullValueHandling = NullValueHandling.Ignore)]
        public int? Port { get; set; }

        [JsonProperty("srvip", NullValueHandling = NullValueHandling.Ignore)]
        public IPAddress ServerIp { get; set; }

        [JsonProperty("srvport", NullValueHandling = NullValueHandling.Ignore)]
        public int? ServerPort { get; set; }

        [JsonProperty("discip", NullValueHandling = NullValueHandling.Ignore)]
        public IPAddress DiscoveryIp { get; set; }

        [JsonProperty("discport")]
        public int DiscoveryPort { get; set; }

        /// <seealso cref="http://tools.ietf.org/html/rfc4122"/>
        [JsonProperty("guid")]
        public Guid Guid = Guid.NewGuid();

        [JsonProperty("discovered")]
        public bool Discovered;

        #endregion
    }
}
