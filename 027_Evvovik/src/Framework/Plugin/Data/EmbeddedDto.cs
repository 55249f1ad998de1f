using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Evvovik.Framework.Plugin.Data
{
    /// <summary>
    /// Embedded resources of the registered elements
    /// </summary>
    class EmbeddedDto
    {
        /// <summary>
        /// All plugins
        /// </summary>
        [JsonProperty(PropertyName = "plugins", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public IList<ServiceRegisterDto> Plugins { get; set; }

        /// <summary>
        /// All Services
        /// </summary>
        [Required]
        [JsonProperty(PropertyName = "services", NullValueHandling = NullValueHandling.Ignore)]
        public IList<ServiceRegisterDto> Services { get; set; }
    }
}
