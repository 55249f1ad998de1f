/*
 * Holds a resource's HAL links. The JsonConverter attribute sends its JSON through
 * HalMediaTypeFormatter, which reads the "_links" object as named links.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Evvovik.Framework.Plugin.Formatter;

namespace Evvovik.Framework.Plugin.Data
{
    /// <summary>
    /// LinkDto
    /// </summary>
    [JsonConverter(typeof(HalMediaTypeFormatter))]
    class LinkDto
    {
        [Required]
        [JsonProperty(PropertyName = "items", NullValueHandling = NullValueHandling.Ignore)]
        public IList<Link> Items { get; set; }
    }
}
