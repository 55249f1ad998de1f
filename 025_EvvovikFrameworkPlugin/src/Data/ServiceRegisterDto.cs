/*
 * Registration entry for a plugin or service, serialized under lower-case JSON names with null
 * members omitted. It inherits "_links" and "_embedded" from HalResource, so an entry can carry
 * its own links and embedded entries; EmbeddedDto in turn lists entries of this type.
 */
namespace Evvovik.Framework.Plugin.Data
{
    using System;
    using System.ComponentModel.DataAnnotations;

    using Newtonsoft.Json;

    public class ServiceRegisterDto : HalResource
    {
        #region Properties

        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Name { get; set; }

        [Required]
        [JsonProperty(PropertyName = "description", NullValueHandling = NullValueHandling.Ignore)]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "guid", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Guid { get; set; }

        [Required]
        [JsonProperty(PropertyName = "version", NullValueHandling = NullValueHandling.Ignore)]
        public string Version { get; set; }

        [JsonProperty(PropertyName = "displayname", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string DisplayName { get; set; }

        /// <summary>
        /// Nullable so that a missing timestamp is left out rather than written as the default
        /// DateTime.
        /// </summary>
        [JsonProperty(PropertyName = "last-modified", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public DateTime? LastModified { get; set; }

        #endregion
    }
}
