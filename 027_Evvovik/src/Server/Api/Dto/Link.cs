/*
 * Models one HAL link: a named href with an optional title, deprecation note, templated flag or
 * child links, each omitted from JSON when null. The params constructor appends one "{?name}" per
 * parameter to the base href through CreateLink and marks the link templated.
 */
#region using

using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Newtonsoft.Json;
using Evvovik.Plugin.Discovery;

#endregion

namespace Evvovik.Server.Api.Dto
{
    public class Link
    {
        /// <summary>
        /// Base href kept for CreateLink; only the params constructor sets it, so it is null for
        /// links built any other way.
        /// </summary>
        private readonly string _hRef;

        public Link()
        {
            
        }

        public Link(string hRef, string name, bool templated)
        {
            Href = hRef;
            Name = name;
            Templated = templated;
        }

        /// <summary>
        /// A call with only href and name, as in HalMediaTypeFormatter, binds here with an empty
        /// array: Href stays the raw href and Templated stays null, so no "templated" key is
        /// written.
        /// </summary>
        public Link(string hRef, string name, params object[] parameters)
        {
            _hRef = hRef;
            Name = name;
            Href = CreateLink(parameters);
            if (parameters != null && parameters.Any()) 
            {
                Templated = true;
            }
        }

        public Link(string name, IList<Link> items)
        {
            Name = name;
            Items = items;
        }

        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Name { get; set; }

        [Required]
        [JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "deprecation", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Deprecation { get; set; }

        [Required]
        [JsonProperty(PropertyName = "href", NullValueHandling = NullValueHandling.Ignore)]
        public string Href { get; set; }

        [Required]
        [JsonProperty(PropertyName = "templated", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Templated { get; private set; }

        [JsonProperty(PropertyName = "items", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public IList<Link> Items { get; set; }

       

        /// <summary>
        /// Example: _hRef "/api/svc" with parameters "id" and "v" gives "/api/svc{?id}{?v}"; if
        /// building a Uri from that text throws, the error is logged and the bare _hRef is returned
        /// instead.
        /// </summary>
        private string CreateLink(params object[] parameters)
        {
            string s = parameters.Aggregate(string.Empty,
                                            (current, parameter) => current + string.Format("{{?{0}}}", parameter));

            if (string.IsNullOrEmpty(s)) 
            {
                return _hRef;
            }

            try 
            {
                var uri = new Uri(_hRef + s);
                return uri.OriginalString;
            } 
            catch (Exception exception) 
            {
                LoggerFactory.Fatal(exception);
            }

            return _hRef;
        }
    }
}
