/*
 * Describes one registered service or plugin as a HAL resource. It inherits "_links" and
 * "_embedded" and adds name, description, guid, version, a nullable "last-modified" timestamp and
 * a free string map under "additional". Null properties are left out of the JSON. EmbeddedDto
 * nests lists of this same type, so a registration can embed further registrations.
 */
namespace Evvovik.Framework.Data
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Newtonsoft.Json;

    public class ServiceRegisterDto : HalResource
    {
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Name { get; set; }

        [Required]
        [JsonProperty(PropertyName = "description", NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        [Required]
        [JsonProperty(PropertyName = "guid", NullValueHandling = NullValueHandling.Ignore)]
        public string Guid { get; set; }

        [JsonProperty(PropertyName = "last-modified", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public DateTime? LastModified { get; set; }

        [JsonProperty(PropertyName = "version", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Version { get; set; }

        [JsonProperty(PropertyName = "additional", NullValueHandling = NullValueHandling.Ignore)]
        public Dictionary<string, string> Additional { get; set; }
    }
}
