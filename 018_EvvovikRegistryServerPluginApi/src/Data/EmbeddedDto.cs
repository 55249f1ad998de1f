namespace Evvovik.Registry.Server.Plugin.Api.Data
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    using Newtonsoft.Json;

    /// <summary>
    /// The embedded dto.
    /// </summary>
    public class EmbeddedDto
    {
        /// <summary>
        /// Gets or sets the plugins.
        /// </summary>
        [JsonProperty(PropertyName = "plugins", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public IList<ServiceRegisterDto> Plugins { get; set; }

        /// <summary>
        /// Gets or sets the services.
        /// </summary>
        [JsonProperty(PropertyName = "services", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public IList<ServiceRegisterDto> Services { get; set; }
    }
}
