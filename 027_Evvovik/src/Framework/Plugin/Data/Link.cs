using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Newtonsoft.Json;

namespace Evvovik.Framework.Plugin.Data
{
    /// <summary>
    /// Hal Link implementation
    /// </summary>
    class Link
    {
        /// <summary>
        /// Hal Link implementation
        /// </summary>
        public Link()
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="hRef"></param>
        /// <param name="name"></param>
        /// <param name="templated"></param>
        public Link(string hRef, string name, bool templated)
        {
            // Templated is always set here, so a false value is written as "templated": false, not
            // omitted.
            Href = hRef;
            Name = name;
            Templated = templated;
        }
        /// <summary>
        /// Only the params constructor assigns this. The other constructors leave it null.
        /// </summary>
        private readonly string _hRef;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name"></param>
        /// <param name="items"></param>
        public Link(string name, IList<Link> items)
        {
            // A link built this way groups child links and has no Href.
            Name = name;
            Items = items;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="hRef"></param>
        /// <param name="name"></param>
        /// <param name="parameters"></param>
        public Link(string hRef, string name, params object[] parameters)
        {
            // _hRef must be assigned before CreateLink runs, because CreateLink reads it.
            _hRef = hRef;
            Name = name;
            Href = CreateLink(parameters);
            // Templated is set only when at least one parameter is given. Otherwise it stays null
            // and "templated" is omitted from the JSON.
            if (parameters != null && parameters.Any())
            {
                Templated = true;
            }
        }

        /// <summary>
        /// Creates the hal link
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        private string CreateLink(params object[] parameters)
        {
            var paramString = (parameters ?? new object[0]).Aggregate(string.Empty,
                (current, parameter) => current + string.Format("{{?{0}}}", parameter));

            // With no parameters the href is returned unchanged, without building a Uri.
            if (string.IsNullOrEmpty(paramString))
            {
                return _hRef;
            }

            try
            {
                // The Uri constructor accepts both absolute and relative URIs here. OriginalString
                // returns the text as given, unescaped.
                var uriWithParams = new Uri(_hRef + paramString, UriKind.RelativeOrAbsolute);
                return uriWithParams.OriginalString;
            }
            catch (Exception e)
            {
                WebApiHelper.Logger.Fatal(e);
            }

            // Reached only after the Uri constructor failed. The bare href is returned without the
            // parameters.
            return _hRef;
        }

        /// <summary>
        /// Name
        /// </summary>
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Name { get; set; }

        /// <summary>
        /// Title
        /// </summary>
        [Required]
        [JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        /// <summary>
        /// Deprecation
        /// </summary>
        [Required]
        [JsonProperty(PropertyName = "deprecation", NullValueHandling = NullValueHandling.Ignore)]
        public string Deprecation { get; set; }

        /// <summary>
        ///  Refferenced hal link
        /// </summary>
        [JsonProperty(PropertyName = "href", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Href { get; set; }

        /// <summary>
        /// Templated
        /// </summary>
        [Required]
        [JsonProperty(PropertyName = "templated", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Templated { get; private set; }

        /// <summary>
        /// link item
        /// </summary>
        [JsonProperty(PropertyName = "items", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public IList<Link> Items { get; set; }
    }
}
