/*
 * Holds the link list of a HAL resource; reading goes through HalMediaTypeFormatter, which
 * rebuilds Items from a JSON object whose properties are named links.
 */
#region using

using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Evvovik.Server.Api.Formatter;

#endregion

namespace Evvovik.Server.Api.Dto
{
    /// <summary>
    /// https://stateless.co/hal_specification.html
    /// </summary>
    [JsonConverter(typeof(HalMediaTypeFormatter))]
    public class LinkDto
    {
        [Required]
        [JsonProperty(PropertyName = "items", NullValueHandling = NullValueHandling.Ignore)]
        public IList<Link> Items { get; set; }
    }
}
