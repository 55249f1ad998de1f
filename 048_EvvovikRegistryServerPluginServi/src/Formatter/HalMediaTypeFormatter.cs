/*
 * Json.NET converter that writes a LinkDto in HAL "_links" form: one property per link, keyed by
 * the link's name. A link without children becomes an object with href, an optional title and
 * "templated" only when it is true. A link with children becomes an array that holds a single
 * object, in which each child is keyed by its own name. The converter only writes; reading is
 * turned off.
 */
using System;
using Newtonsoft.Json;
using Evvovik.Registry.Server.Plugin.ServiceRegistry.Data;

namespace Evvovik.Registry.Server.Plugin.ServiceRegistry.Formatter
{
// ReSharper disable once InconsistentNaming
    internal class HalMediaTypeFormatter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            // Reports support for the data Link type and its subclasses.
            return typeof (Link).IsAssignableFrom(objectType);
        }

        public override bool CanRead
        {
            // Returning false makes Json.NET use its default deserialization and never call
            // ReadJson.
            get { return false; }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Any value that is not a LinkDto, including null, is written as an empty object "{}".
            var linkDto = value as LinkDto;
            if (linkDto == null)
            {
                writer.WriteStartObject();
                writer.WriteEndObject();
                return;
            }

            writer.WriteStartObject();
            // A null Items list also gives "{}". Duplicate link names are written as duplicate
            // keys.
            if (linkDto.Items != null)
            {
                foreach (var link in linkDto.Items)
                {
                    if (link.Items == null)
                    {
                        writer.WritePropertyName(link.Name);
                        writer.WriteStartObject();

                        writer.WritePropertyName("href");
                        writer.WriteValue(link.Href);

                        if (link.Title != null)
                        {
                            writer.WritePropertyName("title");
                            writer.WriteValue(link.Title);
                        }
                        // A templated value of false is left out, so only true is ever written.
                        if (link.Templated != null && link.Templated.Value)
                        {
                            writer.WritePropertyName("templated");
                            writer.WriteValue(link.Templated.Value);
                        }

                        writer.WriteEndObject();
                    }
                    else
                    {
                        // Example: a "services" link with children "a" and "b" writes "services":
                        // [ { "a": {...}, "b": {...} } ]; every child shares that one object
                        // inside the array.
                        writer.WritePropertyName(link.Name);
                        writer.WriteStartArray();
                        writer.WriteStartObject();
                        foreach (var item in link.Items)
                        {
                            writer.WritePropertyName(item.Name);
                            writer.WriteStartObject();

                            writer.WritePropertyName("href");
                            writer.WriteValue(item.Href);

                            if (item.Title != null)
                            {
                                writer.WritePropertyName("title");
                                writer.WriteValue(item.Title);
                            }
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

        /// <summary>
        /// Not reached while CanRead returns false.
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            return null;
        }
    }
}
