/*
 * Base for HAL-shaped resources: serializes its link set as "_links" and its embedded lists as
 * "_embedded", omitting either when null. ServiceRegisterDto derives from it.
 */
#region using

using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

#endregion

namespace Evvovik.Server.Api.Dto
{
    public abstract class HalResource
    {
        [Required]
        [JsonProperty(PropertyName = "_links", NullValueHandling = NullValueHandling.Ignore)]
        public LinkDto Links { get; set; }
        [Required]
        [JsonProperty(PropertyName = "_embedded", NullValueHandling = NullValueHandling.Ignore)]
        public EmbeddedDto Embedded { get; set; }
    }
}
