/*
 * Models one HAL link for JSON output. A link is either a plain href, a templated href built from
 * parameter names, or a named group of child links. The parameter constructor stores the base href
 * and then builds the final Href through CreateLink, which appends one template segment per
 * parameter and keeps the base href if the result does not parse as a Uri.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Newtonsoft.Json;
using Evvovik.Framework.Plugin;

namespace Evvovik.Registry.Server.Plugin.ServiceRegistry.Data
{
    public class Link
    {
        /// <summary>
        /// Base href read by CreateLink; only the parameter constructor sets it, so it is null for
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
        /// _hRef must be assigned before CreateLink runs, because CreateLink reads it. Templated
        /// stays null when no parameters are given, so the serializer omits it.
        /// </summary>
        public Link(string hRef, string name, params object[] parameters)
        {
            _hRef = hRef;
            Name = name;
            Href = CreateLink(parameters);

            if (parameters != null && parameters.Any())
                Templated = true;
        }

        public Link(string name, IList<Link> items)
        {
            Name = name;
            Items = items;
        }

        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore), Required]
        public string Name { get; set; }

        [Required, JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [Required, JsonProperty(PropertyName = "deprecation", NullValueHandling = NullValueHandling.Ignore)]
        public string Deprecation { get; set; }

        [Required, JsonProperty(PropertyName = "href", NullValueHandling = NullValueHandling.Ignore)]
        public string Href { get; set; }

        [Required, JsonProperty(PropertyName = "templated", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Templated { get; private set; }

        [JsonProperty(PropertyName = "items", NullValueHandling = NullValueHandling.Ignore), Required]
        public IList<Link> Items { get; set; }

        private string CreateLink(params object[] parameters)
        {
            var parameterAsString = parameters
                .Aggregate(string.Empty, (current, parameter) => current + "{?" + parameter + "}");

            if (string.IsNullOrEmpty(parameterAsString))
                return _hRef;

            try
            {
                // The Uri constructor throws for text that is not an absolute URI; the error is
                // then logged and the bare base href is returned without the template segments.
                var uri = new Uri(_hRef + parameterAsString);
                return uri.OriginalString;
            }
            catch (Exception ex)
            {
                WebApiHelper.Logger.Fatal(ex);
            }
            return _hRef;
        }
    }
}
