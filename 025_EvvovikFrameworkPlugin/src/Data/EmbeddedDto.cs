/*
 * Models the "_embedded" part of a HAL resource as two lists of registration entries, "plugins"
 * and "services", with a null list left out of the JSON; each entry is itself a HalResource, so
 * embedding can nest.
 */
namespace Evvovik.Framework.Plugin.Data
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    using Newtonsoft.Json;

    public class EmbeddedDto
    {
        #region Properties

        [JsonProperty(PropertyName = "plugins", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public IList<ServiceRegisterDto> Plugins { get; set; }

        [Required]
        [JsonProperty(PropertyName = "services", NullValueHandling = NullValueHandling.Ignore)]
        public IList<ServiceRegisterDto> Services { get; set; }

        #endregion
    }
}
