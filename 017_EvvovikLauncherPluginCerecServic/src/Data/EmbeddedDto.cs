/*
 * Holds the embedded lists of a HAL resource: registered plugins and registered services. Each
 * list is serialized under its JSON name and left out of the output when null.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Evvovik.Launcher.Plugin.CerecService.Data
{
    public class EmbeddedDto
    {
        [Required]
        [JsonProperty(PropertyName = "plugins",NullValueHandling = NullValueHandling.Ignore)]
        public IList<ServiceRegisterDto> Plugins { get; set; }

        [JsonProperty(PropertyName = "services", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public IList<ServiceRegisterDto> Services { get; set; }
    }
}
