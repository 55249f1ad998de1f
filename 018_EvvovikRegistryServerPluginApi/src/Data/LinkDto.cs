namespace Evvovik.Registry.Server.Plugin.Api.Data
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    using Formatter;

    using Newtonsoft.Json;

    /// <summary>
    /// The link dto.
    /// </summary>
    [JsonConverter(typeof(HalMediaTypeFormatter))]
    public class LinkDto
    {
        /// <summary>
        /// Gets the items.
        /// </summary>
        [JsonProperty(PropertyName = "items", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public IList<Link> Items { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="LinkDto"/> class.
        /// </summary>
        public LinkDto()
        {
        }
    }
}
