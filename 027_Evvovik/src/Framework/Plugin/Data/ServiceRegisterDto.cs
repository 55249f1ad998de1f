/*
 * Describes one registered plugin or service as HAL JSON. It has its own fields plus the inherited
 * "_links" and "_embedded", so an entry can carry its own links and nested lists. Each property is
 * left out of the output when null.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;

namespace Evvovik.Framework.Plugin.Data
{
    /// <summary>
    /// Service register Dto
    /// </summary>
    class ServiceRegisterDto : HalResource
    {
        /// <summary>
        /// plugin name
        /// </summary>
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Name { get; set; }
        
        /// <summary>
        /// Serialized as "description"; like the other properties, it is absent from the output
        /// when null.
        /// </summary>
        [Required]
        [JsonProperty(PropertyName = "description", NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }
        
        /// <summary>
        /// GUID
        /// </summary>
        [JsonProperty(PropertyName = "guid", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Guid { get; set; }

        /// <summary>
        /// Version
        /// </summary>
        [Required]
        [JsonProperty(PropertyName = "version", NullValueHandling = NullValueHandling.Ignore)]
        public string Version { get; set; }
        
        /// <summary>
        /// DisplayName
        /// </summary>
        [JsonProperty(PropertyName = "displayname", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string DisplayName { get; set; }
        
        /// <summary>
        /// Nullable, so an unset time drops the "last-modified" key instead of writing
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "last-modified", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public DateTime? LastModified { get; set; }
    }
}
