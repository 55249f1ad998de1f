/*
 * Holds the plugin and service lists a HAL resource carries under "_embedded"; each entry is a
 * ServiceRegisterDto, and a null list is omitted when serialized.
 */
#region using

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

#endregion

namespace Evvovik.Server.Api.Dto
{
    public class EmbeddedDto
    {
        [JsonProperty(PropertyName = "plugins", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public IList<ServiceRegisterDto> Plugins { get; set; }
        [Required]
        [JsonProperty(PropertyName = "services", NullValueHandling = NullValueHandling.Ignore)]
        public IList<ServiceRegisterDto> Services { get; set; }
    }
}
