/*
 * HAL resource describing one registered service or plugin: name, description, guid, version,
 * display name and last-modified time, plus the inherited "_links" and "_embedded" blocks. Every
 * property is dropped from the JSON when null, so a partly filled entry serializes only the fields
 * it has. The Required attributes are data-annotation markers for validation.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Evvovik.Framework.Plugin;

namespace Evvovik.Registry.Server.Plugin.ServiceRegistry.Data
{
    public class ServiceRegisterDto : HalResource
    {
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore), Required]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "description", NullValueHandling = NullValueHandling.Ignore), Required]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "guid", NullValueHandling = NullValueHandling.Ignore), Required]
        public string Guid { get; set; }

        [JsonProperty(PropertyName = "version", NullValueHandling = NullValueHandling.Ignore), Required]
        public string Version { get; set; }

        [JsonProperty(PropertyName = "displayname", NullValueHandling = NullValueHandling.Ignore), Required]
        public string DisplayName { get; set; }

        /// <summary>
        /// Nullable so that an unknown time is left out rather than written as DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "last-modified", NullValueHandling = NullValueHandling.Ignore), Required]
        public DateTime? LastModified { get; set; }
    }
}
