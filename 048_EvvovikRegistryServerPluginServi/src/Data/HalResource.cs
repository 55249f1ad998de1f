/*
 * Abstract base for HAL resources: it carries the "_links" block, which the converter on LinkDto
 * writes, and the "_embedded" block; null blocks are omitted from the JSON.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Evvovik.Registry.Server.Plugin.ServiceRegistry.Data
{
    public abstract class HalResource
    {
        [JsonProperty(PropertyName = "_links", NullValueHandling = NullValueHandling.Ignore), Required]
        public LinkDto Links { get; set; }

        [JsonProperty(PropertyName = "_embedded", NullValueHandling = NullValueHandling.Ignore), Required]
        public EmbeddedDto Embedded { get; set; }
    }
}
