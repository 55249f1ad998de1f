/*
 * Holds the "_embedded" part of a HAL resource: two lists of service registrations, one serialized
 * as "plugins" and one as "services". A null list is left out of the JSON.
 */
namespace Evvovik.Framework.Data
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Newtonsoft.Json;

    public class EmbeddedDto
    {
        [JsonProperty(PropertyName = "plugins", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public IList<ServiceRegisterDto> Plugins { get; set; }

        [Required]
        [JsonProperty(PropertyName = "services", NullValueHandling = NullValueHandling.Ignore)]
        public IList<ServiceRegisterDto> Services { get; set; }
    }
}
