/*
 * Describes one HAL link, which is either a name with an href or a name with a list of nested
 * links. The params constructor builds a templated href by appending one {?name} segment per
 * parameter to the base href. It falls back to the plain base href when there are no parameters or
 * when the result is not accepted as a URI.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using Newtonsoft.Json;
using Evvovik.Framework.Plugin;

namespace Evvovik.Launcher.Plugin.CerecService.Data
{
    public class Link
    {
        #region PrivateFields
        /// <summary>
        /// Base href, set only by the params constructor for CreateLink to read; the other
        /// constructors leave it null.
        /// </summary>
        private readonly string _hRef;
        #endregion

        public Link()
        { }

        public Link(string hRef, string name, bool templated)
        {
            Href = hRef;
            Name = name;
            Templated = templated;
        }

        public Link(string hRef, string name, params object[] parameters)
        {
            // Must be assigned before CreateLink runs, because CreateLink reads this field rather
            // than an argument.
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

        [Required]
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        public string Name { get; set; }

        [Required]
        [JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [Required]
        [JsonProperty(PropertyName = "deprecation", NullValueHandling = NullValueHandling.Ignore)]
        public string Deprecation { get; set; }

        [Required]
        [JsonProperty(PropertyName = "href", NullValueHandling = NullValueHandling.Ignore)]
        public string Href { get; set; }

        [Required]
        [JsonProperty(PropertyName = "templated", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Templated { get; private set; }

        [Required]
        [JsonProperty(PropertyName = "items", NullValueHandling = NullValueHandling.Ignore)]
        public IList<Link> Items { get; set; }

        #region PrivateMethods

        private string CreateLink(params object[] parameters)
        {
            // Concatenates one segment per parameter, so {"id", "mode"} gives "{?id}{?mode}"; an
            // empty array yields an empty string.
            string parameterString = parameters.Aggregate(string.Empty,
                (current, parameter) => current + string.Format("{{?{0}}}", parameter));

            if (string.IsNullOrEmpty(parameterString))
            {
                return _hRef;
            }

            try
            {
                var uri = new Uri(_hRef + parameterString);
                return uri.OriginalString;
            }
            catch (Exception ex)
            {
                WebApiHelper.Logger.Fatal(ex);
            }
            return _hRef;
        }

        #endregion
    }
}
