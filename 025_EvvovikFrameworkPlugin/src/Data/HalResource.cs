/*
 * Abstract base for HAL documents that gives subclasses a "_links" object and an "_embedded"
 * object; "_links" is read through the converter attached to LinkDto, and either one is omitted
 * from output when null.
 */
namespace Evvovik.Framework.Plugin.Data
{
    using System.ComponentModel.DataAnnotations;
    using Newtonsoft.Json;

    public abstract class HalResource
    {
        #region Properties

        [Required]
        [JsonProperty(PropertyName = "_links", NullValueHandling = NullValueHandling.Ignore)]
        public LinkDto Links { get; set; }

        [Required]
        [JsonProperty(PropertyName = "_embedded", NullValueHandling = NullValueHandling.Ignore)]
        public EmbeddedDto Embedded { get; set; }

        #endregion
    }
}
