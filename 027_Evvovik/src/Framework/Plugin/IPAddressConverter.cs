/*
 * Serializes IPAddress values as their text form and parses them back.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Net;

namespace Evvovik.Framework.Plugin
{
    /// <summary>
    /// Handles the json of the ip address
    /// </summary>
    class IpAddressConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(IPAddress);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var ipAddress = (IPAddress)value;
            writer.WriteValue(ipAddress.ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var jToken = JToken.Load(reader);
            // IPAddress.Parse accepts IPv4 or IPv6 text and throws FormatException when the string
            // is not a valid address.
            return IPAddress.Parse(jToken.Value<string>());
        }
    }
}
