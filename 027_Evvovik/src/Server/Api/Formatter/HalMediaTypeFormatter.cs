/*
 * Reads a HAL-style links object into a LinkDto, turning each property of the object into one Link
 * named after that property. A plain entry gives an href and, when its last value differs from the
 * first, a title; an entry whose last member mentions "templated" gives a templated link; an array
 * entry gives a group of child links. Writing is left to Json.NET's default serialization of
 * LinkDto.
 */
#region using

using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Evvovik.Server.Api.Dto;

#endregion

namespace Evvovik.Server.Api.Formatter
{
    internal class HalMediaTypeFormatter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return typeof(LinkDto).IsAssignableFrom(objectType);
        }

        /// <summary>
        /// Returning false makes Json.NET serialize LinkDto normally, so WriteJson is never called.
        /// </summary>
        public override bool CanWrite 
        {
            get { return false; }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer) 
        {
            if (reader.TokenType == JsonToken.Null) 
            {
                return null;
            }

            JObject jToken = JObject.Load(reader);
            List<JProperty> jProperties = jToken.Properties().ToList();

            // objectType may be LinkDto or any subclass, as CanConvert allows.
            var linksDto = (LinkDto)Activator.CreateInstance(objectType);
            // create linkdto
            if (linksDto != null) 
            {
                linksDto.Items = new List<Dto.Link>();
                foreach (JProperty jProperty in jProperties) 
                {
                    Dto.Link link = null;

                    if (jProperty.Value.Type == JTokenType.Array) 
                    {
                        // Only the array's first element is read; each of its properties becomes a
                        // child link, e.g. [{"a":{"href":"/a"}}] gives one child named "a" with
                        // href "/a".
                        List<JToken> children = jProperty.Value.First().ToList();
                        IList<Dto.Link> linksTokens = null;
                        foreach (JToken child in children) 
                        {
                            if (linksTokens == null) 
                            {
                                linksTokens = new List<Dto.Link>();
                            }
                            var childProperty = child as JProperty;
                            if (childProperty != null) 
                            {
                                var childLink = new Dto.Link(childProperty.Value.First().First().ToString(), childProperty.Name);
                                if (!childProperty.Value.First().First().ToString().Equals(childProperty.Value.Last().Last().ToString()))
                                {
                                    childLink.Title = childProperty.Value.Last().Last().ToString();
                                }
                                linksTokens.Add(childLink);
                            }
                        }
                        // Stays null when the first element had no properties, so no group link is
                        // added.
                        if (linksTokens != null) 
                        {
                            link = new Dto.Link(jProperty.Name, linksTokens);
                        }
                    }
                    else if (jProperty.Value.Last.ToString().Contains("templated")) 
                    {
                        // Reached when the last member's text, e.g. "templated": true, contains
                        // "templated"; the href is the first member's value and no title is read.
                        link = new Dto.Link(jProperty.Value.First().First().ToString(), jProperty.Name, true);
                    }
                    else 
                    {
                        link = new Dto.Link(jProperty.Value.First().First().ToString(), jProperty.Name);
                        // Href is the first member's value and Title the last's:
                        // {"href":"/x","title":"X"} gives Title "X", while a lone href matches
                        // itself and leaves Title null.
                        if (!jProperty.Value.First().First().ToString().Equals(jProperty.Value.Last().Last().ToString()))
                        {
                                                link.Title = jProperty.Value.Last().Last().ToString();
                        }
                        
                    }
                    if (link != null) 
                    {
                        linksDto.Items.Add(link);
                    }
                }
                return linksDto;
            }
            return null;
        }
    }
}
