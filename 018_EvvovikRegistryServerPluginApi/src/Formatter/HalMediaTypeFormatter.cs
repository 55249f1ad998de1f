/*
 * Converts LinkDto to and from HAL-style JSON instead of a plain object with an "items" array.
 * When writing, each Link becomes a property named after its Name, holding "href" and, when true,
 * "templated". A Link with Items instead becomes an array holding one object of its sub-links.
 * Reading handles only the simple form and rebuilds a flat list of Links from each property's name
 * and first inner value.
 */
namespace Evvovik.Registry.Server.Plugin.Api.Formatter
{
    using System;
    using System.Linq;

    using Data;

    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    /// <summary>
    /// The hal media type formatter.
    /// </summary>
    internal class HalMediaTypeFormatter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(Link).IsAssignableFrom(objectType);
        }

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Anything that is not a LinkDto, including null, is written as an empty object.
            var linkDto = value as LinkDto;
            if (linkDto == null)
            {
                writer.WriteStartObject();

                writer.WriteEndObject();
                return;
            }

            writer.WriteStartObject();

            if (linkDto.Items != null)
            {
                foreach (var link in linkDto.Items)
                {
                    // Items decides the shape. Without it the link is a single object; with it,
                    // all sub-links share one object inside a one-element array, as in "group": [
                    // { "a": {...}, "b": {...} } ].
                    if (link.Items == null)
                    {
                        writer.WritePropertyName(link.Name);
                        writer.WriteStartObject();

                        // Only href and templated are written, and templated only when true. Title
                        // and Deprecation are not emitted.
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
                        writer.WriteStartArray();

                        writer.WriteStartObject();

                        foreach (var subLinks in link.Items)
                        {
                            writer.WritePropertyName(subLinks.Name);
                            writer.WriteStartObject();

                            writer.WritePropertyName("href");
                            writer.WriteValue(subLinks.Href);
                            if (subLinks.Templated != null && subLinks.Templated.Value)
                            {
                                writer.WritePropertyName("templated");
                                writer.WriteValue(subLinks.Templated.Value);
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

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            // Each property is expected to hold an object whose first property value is the href,
            // as in "self": { "href": "..." }.
            var jObject = JObject.Load(reader);
            var properties = jObject.Properties().ToList();

            var linkDto = (LinkDto)Activator.CreateInstance(objectType);
            if (linkDto != null)
            {
                linkDto.Items = new System.Collections.Generic.List<Link>();

                foreach (var property in properties)
                {
                    Link link = null;

                    var first = property.Value.First();
                    var value = first.First();

                    // The two-argument call goes to the params constructor with no parameters.
                    // Href is therefore the text as read, and Templated stays null even if the
                    // JSON had "templated": true.
                    link = new Link(value.ToString(), property.Name);
                    linkDto.Items.Add(link);
                }

                return linkDto;
            }

            return null;
        }
    }
}
