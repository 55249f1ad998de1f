/*
 * Converts LinkDto to and from the HAL "_links" shape, which is an object keyed by link name.
 * ReadJson turns each key into a Link: a plain object becomes a single link, and an array becomes
 * a named Link whose Items hold the links in its first element. WriteJson writes the reverse shape
 * and adds "templated" only when it is true.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Evvovik.Framework.Plugin.Data;

namespace Evvovik.Framework.Plugin.Formatter
{
    /// <summary>
    /// HalMediaTypeFormatter
    /// </summary>
    class HalMediaTypeFormatter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof (Link).IsAssignableFrom(objectType);
        }

        public override bool CanWrite
        {
            get { return false; }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Anything that is not a LinkDto, including null, is written as an empty object {}.
            var obj = value as LinkDto;
           
            if (obj == null)
            {
                writer.WriteStartObject();
                writer.WriteEndObject();
                return;
            }

            writer.WriteStartObject();

            if (obj.Items != null)
            {
                foreach (var link in obj.Items)
                {
                    // A link without Items is written as "name": {"href": "..."}; when Templated
                    // is null or false, the templated key is left out.
                    if (link.Items == null)
                    {
                        writer.WritePropertyName(link.Name);

                        writer.WriteStartObject();
                        writer.WritePropertyName("href");
                        writer.WriteValue(link.Href);
                        if (link.Templated != null && link.Templated.Value)
                        {
                            writer.WritePropertyName("templated");
                            writer.WriteValue(link.Templated.Value);
                        }
                        writer.WriteEndObject();
                    }
                    else
                    {
                        writer.WritePropertyName(link.Name);

                        // Grouped links go into an array holding one object keyed by each item's
                        // name, e.g. "group": [{"a": {"href": "/a"}}].
                        writer.WriteStartArray();
                        writer.WriteStartObject();

                        foreach (var item in link.Items)
                        {
                            writer.WritePropertyName(item.Name);

                            writer.WriteStartObject();
                            writer.WritePropertyName("href");
                            writer.WriteValue(item.Href);
                            if (item.Templated != null && item.Templated.Value)
                            {
                                writer.WritePropertyName("templated");
                                writer.WriteValue(item.Templated.Value);
                            }
                            writer.WriteEndObject();
                        }

                        writer.WriteEndObject();
                        writer.WriteEndArray();
                    }
                }
            }


            writer.WriteEndObject();
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue,
            JsonSerializer serializer)
        {
            // A JSON null for _links gives a null LinkDto.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            var jObject = JObject.Load(reader);
            var properties = jObject.Properties().ToList();

            var linkDto = (LinkDto) Activator.CreateInstance(objectType);

            if (linkDto != null)
            {
                linkDto.Items = new System.Collections.Generic.List<Link>();

                foreach (var item in properties)
                {
                    // item.Value.First.First is the value of the link object's first property, so
                    // {"self":{"href":"/a"}} gives Link("/a", "self"); the key is not checked to
                    // be href. These calls reach the params constructor with no parameters, so
                    // Href stays as given and Templated stays null. For arrays, only the first
                    // element is read.
                    var link = item.Value.Type == JTokenType.Array
                        ? new Link(item.Name, ((JObject)item.Value.First).Properties().Select(inner => new Link(inner.Value.First.First.ToString(), inner.Name)).ToList())
                        : new Link(item.Value.First.First.ToString(), item.Name);
                    linkDto.Items.Add(link);

                }

                return linkDto;
            }

            return null;
        }
    }
}
