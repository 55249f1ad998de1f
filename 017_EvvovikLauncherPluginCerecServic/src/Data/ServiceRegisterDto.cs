/*
 * Describes one registered plugin or service as a HAL resource. It holds identity, version and
 * display fields plus the inherited _links and _embedded blocks, so an entry can nest further
 * plugin and service lists. Null fields are omitted when written.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Evvovik.Launcher.Plugin.CerecService.Data
{
    public class ServiceRegisterDto : HalResource
    {
        [Required]
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [Required]
        [JsonProperty(PropertyName = "description", NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "guid", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Guid { get; set; }

        [Required]
        [JsonProperty(PropertyName = "version", NullValueHandling = NullValueHandling.Ignore)]
        public string Version { get; set; }

        [Required]
        [JsonProperty(PropertyName = "displayname", NullValueHandling = NullValueHandling.Ignore)]
        public string DisplayName { get; set; }

        /// <summary>
        /// Nullable so that an unknown time can be left out. The JSON key is the hyphenated
        /// last-modified.
        /// </summary>
        [Required]
        [JsonProperty(PropertyName = "last-modified", NullValueHandling = NullValueHandling.Ignore)]
        public DateTime? LastModified { get; set; }
    }
}
