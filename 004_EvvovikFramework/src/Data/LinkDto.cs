/*
 * Holds a HAL "_links" object: the "self" link plus a list serialized as "items". Either one is
 * omitted when null.
 */
namespace Evvovik.Framework.Data
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Newtonsoft.Json;

    public class LinkDto
    {
        [Required]
        [JsonProperty(PropertyName = "self", NullValueHandling = NullValueHandling.Ignore)]
        public Link Self { get; set; }

        [JsonProperty(PropertyName = "items", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public IList<Link> Items { get; set; }
    }
}
