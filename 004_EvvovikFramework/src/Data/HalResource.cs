/*
 * Base for HAL resources: every subclass gets a "_links" object and an "_embedded" object in its
 * JSON. A null value for either is omitted rather than written as null.
 */
namespace Evvovik.Framework.Data
{
    using System.ComponentModel.DataAnnotations;
    using Newtonsoft.Json;

    /// <summary>
    /// http://stateless.co/hal_specification.html
    /// </summary>
    public abstract class HalResource
    {
        [Required]
        [JsonProperty(PropertyName = "_links", NullValueHandling = NullValueHandling.Ignore)]
        public LinkDto Links { get; set; }

        [JsonProperty(PropertyName = "_embedded", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public EmbeddedDto Embedded { get; set; }
    }
}
