/*
 * Json.NET converter bound to LinkDto through that type's JsonConverter attribute. ReadJson turns
 * a HAL "_links" object into LinkDto.Items, one Link per property. WriteJson holds the matching
 * output shape: a plain link as "name": { "href": ..., "templated": true }, and a link with
 * sub-links as "name": [ { sub-links } ].
 */
namespace Evvovik.Framework.Plugin.Formatter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    using Newtonsoft.Json;

    using Evvovik.Framework.Plugin.Data;

    using JsonConverter = Newtonsoft.Json.JsonConverter;

    internal class HalMediaTypeFormatter : JsonConverter
    {
        #region Public Properties

        public override bool CanWrite
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region Public Methods and Operators

        public override bool CanConvert(Type objectType)
        {
            return typeof(Link).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// Any value that is not a LinkDto, null included, is written as an empty object.
        /// </summary>
        public override void WriteJson(JsonWriter writer, object value, Newtonsoft.Json.JsonSerializer serializer)
        {
            var link = value as LinkDto;

            if (link == null)
            {
                writer.WriteStartObject();
                writer.WriteEndObject();
                return;
            }

            writer.WriteStartObject();

            if (link.Items != null)
            {
                foreach (var item in link.Items)
                {
                    if (item.Items == null)
                    {
                        writer.WritePropertyName(item.Name);
                        writer.WriteStartObject();

                        writer.WritePropertyName("href");
                        writer.WriteValue(item.Href);

                        // "templated" is written only when true; false and null are both omitted.
                        if (item.Templated != null && item.Templated.Value)
                        {
                            writer.WritePropertyName("templated");
                            writer.WriteValue(item.Templated.Value);
                        }

                        writer.WriteEndObject();
                    }
                    else
                    {
                        // A link with Items becomes an array of length one whose single object
                        // holds every sub-link by name, which is the shape ReadJson reads back.
                        writer.WritePropertyName(item.Name);
                        writer.WriteStartArray();
                        writer.WriteStartObject();

                        foreach (var subLink in item.Items)
                        {
                           writer.WritePropertyName(subLink.Name);
                           writer.WriteStartObject();

                           writer.WritePropertyName("href");
                           writer.WriteValue(subLink.Href);

                           if (subLink.Templated != null && subLink.Templated.Value)
                           {
                               writer.WritePropertyName("templated");
                               writer.WriteValue(subLink.Templated.Value);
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

        #endregion

        #region Methods

        /// <summary>
        /// Precondition: every link value is an object whose first property holds the href, or an
        /// array whose first element is such an object. Example: { "self": { "href": "a" }, "nav":
        /// [ { "p1": { "href": "b" } } ] } gives Link "self" with Href "a", and Link "nav" with one
        /// sub-link "p1" whose Href is "b".
        /// </summary>
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, Newtonsoft.Json.JsonSerializer serializer)
        {
            // A JSON null leaves the "_links" property null.
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }
            
            var jObject = Newtonsoft.Json.Linq.JObject.Load(reader);
            var allProps = jObject.Properties().ToList();
            // objectType comes from the attribute target, so the instance is created as a LinkDto,
            // which the cast requires.
            var dto = (LinkDto)Activator.CreateInstance(objectType);

           if (dto != null)
           {
              dto.Items = new List<Link>();

              foreach (var prop in allProps)
              {
                 // Takes the value of each link object's first property, e.g. { "self": { "href":
                 // "x" } } gives "x" named "self"; templated and other fields are dropped.
                 // This goes through the params constructor with no parameters, so Templated
                 // remains null.
                 var item = prop.Value.Type == Newtonsoft.Json.Linq.JTokenType.Array
                     ? new Link(prop.Name, ((Newtonsoft.Json.Linq.JObject)prop.Value.First()).Properties().Select(inner => new Link(inner.Value.First().First().ToString(), inner.Name)).ToList())
                     : new Link(prop.Value.First().First().ToString(), prop.Name);
                 dto.Items.Add(item);
              }

              return dto;
           }
           
            return null;
        }

        #endregion
    }
}
