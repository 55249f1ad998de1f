/*
 * Holds the two lists of service entries nested under a HAL "_embedded" object, one for plugins
 * and one for services; a null list is left out of the JSON.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Evvovik.Registry.Server.Plugin.ServiceRegistry.Data
{
    public class EmbeddedDto
    {
        [JsonProperty(PropertyName = "plugins", NullValueHandling = NullValueHandling.Ignore), Required]
        public IList<ServiceRegisterDto> Plugins { get; set; }

        [Required, JsonProperty(PropertyName = "services", NullValueHandling = NullValueHandling.Ignore)]
        public IList<ServiceRegisterDto> Services { get; set; }
    }
}
