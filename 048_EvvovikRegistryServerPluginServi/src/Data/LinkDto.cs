/*
 * Wraps the link list for a HAL "_links" block; the class-level converter writes it as an object
 * keyed by each link's name instead of as an array.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Evvovik.Registry.Server.Plugin.ServiceRegistry.Formatter;

namespace Evvovik.Registry.Server.Plugin.ServiceRegistry.Data
{
    [JsonConverter(typeof(HalMediaTypeFormatter))]
    public class LinkDto
    {
        [JsonProperty(PropertyName = "items", NullValueHandling = NullValueHandling.Ignore), Required]
        public IList<Link> Items { get; set; }
    }
}
