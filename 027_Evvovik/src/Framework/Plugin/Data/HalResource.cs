/*
 * Base for HAL resources: Links maps to the "_links" key and Embedded to "_embedded". Either key
 * is left out when its value is null.
 */
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Evvovik.Framework.Plugin.Data
{
    /// <summary>
    /// HalResource
    /// </summary>
    abstract class HalResource
    {
        [JsonProperty(PropertyName = "_links", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public LinkDto Links { get; set; }

        /// <summary>
        /// Nested resources, such as the plugin and service lists.
        /// </summary>
        [Required]
        [JsonProperty(PropertyName = "_embedded", NullValueHandling = NullValueHandling.Ignore)]
        public EmbeddedDto Embedded { get; set; }
    }
}
