namespace Evvovik.Framework.Plugin
{
    using System;
    using System.Net;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public class IpAddressConverter : JsonConverter
    {
        #region Public Methods and Operators

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(IPAddress);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var ipAddress = (IPAddress)value;
            writer.WriteValue(ipAddress.ToString());
        }

        /// <summary>
        /// Text that is not a valid address makes IPAddress.Parse throw a FormatException out of
        /// deserialization.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            var token = JToken.Load(reader);
            return IPAddress.Parse(token.Value<string>());
        }

        #endregion
    }
}
