namespace Evvovik.Registry.Server.Plugin.Api.Data
{
    using System.ComponentModel.DataAnnotations;

    using Newtonsoft.Json;

    /// <summary>
    /// Base for HAL resources. Links are serialized under _links and embedded resources under
    /// _embedded; either is left out when null.
    /// </summary>
    public abstract class HalResource
    {
        /// <summary>
        /// Gets or sets the links.
        /// </summary>
        [JsonProperty(PropertyName = "_links", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public LinkDto Links { get; set; }

        /// <summary>
        /// Gets or sets the embedded.
        /// </summary>
        [JsonProperty(PropertyName = "_embedded", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public EmbeddedDto Embedded { get; set; }
    }
}
