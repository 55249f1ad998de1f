namespace Evvovik.Registry.Server.Plugin.Api.Data
{
    using System;
    using System.ComponentModel.DataAnnotations;

    using Newtonsoft.Json;

    /// <summary>
    /// One registry entry, either this controller or a registered plugin, as a HAL resource. Every
    /// property is left out of the JSON when null, and LastModified is written under last-modified.
    /// </summary>
    public class ServiceRegisterDto : HalResource
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        [JsonProperty(PropertyName = "description", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Description { get; set; }

        /// <summary>
        /// Gets or sets the unique identifier.
        /// </summary>
        [JsonProperty(PropertyName = "guid", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Guid { get; set; }

        /// <summary>
        /// Gets or sets the version.
        /// </summary>
        [JsonProperty(PropertyName = "version", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Version { get; set; }

        /// <summary>
        /// Gets or sets the display name.
        /// </summary>
        [JsonProperty(PropertyName = "displayname", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string DisplayName { get; set; }

        /// <summary>
        /// Gets or sets the last modified.
        /// </summary>
        [JsonProperty(PropertyName = "last-modified", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public DateTime? LastModified { get; set; }
    }
}
