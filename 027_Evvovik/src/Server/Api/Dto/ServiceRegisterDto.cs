/*
 * Describes one registered service or plugin: name, description, guid as text, version, display
 * name and last-modified time, plus inherited links and embedded lists. Null members are left out
 * of the JSON, and Version goes through VersionTypeFormatter so it travels as a string such as
 * "1.2.3".
 */
#region using

using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using Evvovik.Server.Api.Formatter;

#endregion

namespace Evvovik.Server.Api.Dto
{
    public class ServiceRegisterDto : HalResource
    {
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Name { get; set; }
        [Required]
        [JsonProperty(PropertyName = "description", NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "guid", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Guid { get; set; }

        [JsonConverter(typeof (VersionTypeFormatter))]
        [JsonProperty(PropertyName = "version", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public Version Version { get; set; }

        [JsonProperty(PropertyName = "displayname", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string DisplayName { get; set; }

        /// <summary>
        /// Nullable so RegisterService can leave it unset and have the key omitted.
        /// </summary>
        [JsonProperty(PropertyName = "last-modified", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public DateTime? LastModified { get; set; }
    }
}
