/*
 * Product description with a name, a version and a free-form payload string, rendered as JSON by
 * ToString.
 */
using Newtonsoft.Json;

using System;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer
{
    public class WsSoftwareProduct
    {
        [JsonProperty(PropertyName = "Name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "Version")]
        public string Version { get; set; }
        /// <summary>
        /// Because this is a string, any JSON put here is escaped into a quoted string value, not
        /// nested as an object.
        /// </summary>
        [JsonProperty(PropertyName = "JsonPayload")]
        public string JsonPayload { get; set; }
        public override string ToString()
        {
            return JsonConvert.SerializeObject(this);
        }

    }
}
