/*
 * Converts LinkDto to and from the HAL _links shape. WriteJson writes each link as a property
 * named after the link, holding an href and, when true, a templated flag. A link with nested items
 * becomes a one-element array whose object holds the nested links written the same way. ReadJson
 * walks the same shape back into Link objects, taking each link's first inner value as its href.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Evvovik.Framework.Plugin;
using Evvovik.Launcher.Plugin.CerecService.Data;

namespace Evvovik.Launcher.Plugin.CerecService.Formatter
{
    internal class HalMediaTypeFormatter : JsonConverter
    {
        #region Overrides
        public override bool CanConvert(Type objectType)
        {
            return typeof(Link).IsAssignableFrom(objectType);
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            // Any value that is not a LinkDto, including null, is written as an empty object {}.
            var root = value as LinkDto;
            if (root == null)
            {
                writer.WriteStartObject();
                writer.WriteEndObject();
                return;
            }

            writer.WriteStartObject();
            if (root.Items != null)
            {
                foreach (Link link in root.Items)
                {
                    // A plain link becomes, for example, "self": {"href": "/api/x", "templated":
                    // true}. Title and Deprecation are not written.
                    if (link.Items == null)
                    {
                        writer.WritePropertyName(link.Name);
                        writer.WriteStartObject();
                        writer.WritePropertyName("href");
                        writer.WriteValue(link.Href);
                        // Templated is written only when it is true; null and false both leave the
                        // key out.
                        if (link.Templated.HasValue)
                        {
                            if (link.Templated.Value)
                            {
                                writer.WritePropertyName("templated");
                                writer.WriteValue(link.Templated.Value);
                            }
                        }
                        writer.WriteEndObject();
                    }
                    else
                    {
                        // A group named "cases" with links a and b becomes "cases": [ { "a":
                        // {"href": ...}, "b": {"href": ...} } ], with a single object inside the
                        // array.
                        writer.WritePropertyName(link.Name);
                        writer.WriteStartArray();
                        writer.WriteStartObject();
                        foreach (Link innerLink in link.Items)
                        {
                            writer.WritePropertyName(innerLink.Name);
                            writer.WriteStartObject();
                            writer.WritePropertyName("href");
                            writer.WriteValue(innerLink.Href);
                            if (innerLink.Templated.HasValue)
                            {
                                if (innerLink.Templated.Value)
                                {
                                    writer.WritePropertyName("templated");
                                    writer.WriteValue(innerLink.Templated.Value);
                                }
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
            // A JSON null yields no instance.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            var jObject = JObject.Load(reader);
            var properties = jObject.Properties().ToList();
            // objectType must be LinkDto or derive from it; otherwise the cast throws.
            var innerLinks = (LinkDto)Activator.CreateInstance(objectType);
            if (innerLinks != null)
            {
                innerLinks.Items = new System.Collections.Generic.List<Link>();
                Link item;
                foreach (JProperty property in properties)
                {
                    // Templated and title are not read back, and a property with no
                    // child token makes First throw.
                    if (property.Value.Type == JTokenType.Array)
                    {
                        var nested = new System.Collections.Generic.List<Link>();
                        // Only the first array element is read, which matches the one-element
                        // array that WriteJson produces.
                        foreach (JProperty innerProperty in ((JObject)property.Value.First()).Properties())
                        {
                            // The first First() is the link's first property and the second is
                            // that property's value, so {"href": "/api/a"} yields "/api/a". This
                            // depends on href being the first key, as WriteJson writes it.
                            nested.Add(new Link(innerProperty.Value.First().First().ToString(), innerProperty.Name));
                        }
                        // A null href selects the params constructor with no parameters, so the
                        // group's Href stays null.
                        item = new Link(null, property.Name);
                        item.Items = nested;
                    }
                    else
                    {
                        item = new Link(property.Value.First().First().ToString(), property.Name);
                    }
                    innerLinks.Items.Add(item);
                }
                return innerLinks;
            }
            return null;
        }
        #endregion
    }
}
