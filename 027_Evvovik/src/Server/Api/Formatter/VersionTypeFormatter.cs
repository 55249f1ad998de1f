/*
 * Converts System.Version to and from a JSON string: writing emits the version's text, such as
 * "2.0.1", and reading parses a string token back into a Version.
 */
#region using

using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

#endregion

namespace Evvovik.Server.Api.Formatter
{
    class VersionTypeFormatter : JsonConverter 
    {
        public override bool CanConvert(Type objectType) 
        {
            return objectType == typeof (Version);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) 
        {
            serializer.Serialize(writer, value.ToString());
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) 
        {
            JToken token = JToken.Load(reader);
            if (token.Type == JTokenType.String) 
            {
                // Version.Parse throws on malformed text such as "abc", and that exception
                // propagates out of deserialization.
                return Version.Parse(token.ToString());
            }
            // A null token reads as null; other non-string tokens cannot form a Version.
            if (token.Type == JTokenType.Null) 
            {
                return null;
            }
            throw new JsonSerializationException("Unexpected token " + token.Type + " when reading Version.");
        }
    }
}
