/*
 * Wraps a list of links. The converter attribute makes it serialize as an object keyed by each
 * link's name rather than as an items array.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Evvovik.Launcher.Plugin.CerecService.Formatter;

namespace Evvovik.Launcher.Plugin.CerecService.Data
{
    [JsonConverter(typeof(HalMediaTypeFormatter))]
    public class LinkDto
    {
        [Required]
        [JsonProperty(PropertyName = "items", NullValueHandling = NullValueHandling.Ignore)]
        public IList<Link> Items { get; set; }
    }
}
