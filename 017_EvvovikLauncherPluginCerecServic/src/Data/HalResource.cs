/*
 * Base for HAL resources. It adds the _links block, which is serialized through the LinkDto
 * converter, and the _embedded block of nested plugin and service lists; a block that is null is
 * left out.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Evvovik.Launcher.Plugin.CerecService.Data
{
    public abstract class HalResource
    {
        [Required]
        [JsonProperty(PropertyName = "_links", NullValueHandling = NullValueHandling.Ignore)]
        public LinkDto Links { get; set; }

        [Required]
        [JsonProperty(PropertyName = "_embedded", NullValueHandling = NullValueHandling.Ignore)]
        public EmbeddedDto Embedded { get; set; }
    }
}
