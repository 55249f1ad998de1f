/*
 * Represents one HAL link: a name plus either an href, optionally marked templated, or a list of
 * named sub-links for an array-valued relation. The params constructor builds a templated href by
 * appending one "{?name}" expression per parameter, and HalMediaTypeFormatter maps lists of these
 * objects to and from "_links" JSON.
 */
namespace Evvovik.Framework.Plugin.Data
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    using Newtonsoft.Json;

    public class Link
    {
        #region Fields

        /// <summary>
        /// Base href kept for CreateLink; only the params constructor sets it.
        /// </summary>
        private readonly string _hRef;

        #endregion

        #region Constructors and Destructors

        public Link()
        {
        }

        public Link(string hRef, string name, bool templated)
        {
            this.Href = hRef;
            this.Name = name;
            this.Templated = templated;
        }

        /// <summary>
        /// _hRef must be set before CreateLink runs because CreateLink reads it; with no extra
        /// arguments the array is empty, Href equals hRef and Templated stays null.
        /// </summary>
        public Link(string hRef, string name, params object[] parameters)
        {
            this._hRef = hRef;
            this.Name = name;
            this.Href = this.CreateLink(parameters);

            if (parameters != null && parameters.Any())
            {
                this.Templated = true;
            }
        }

        public Link(string name, IList<Link> items)
        {
            this.Name = name;
            this.Items = items;
        }

        #endregion

        #region Properties

        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Name { get; set; }

        [Required]
        [JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
        public string Title { get; set; }

        [Required]
        [JsonProperty(PropertyName = "deprecation", NullValueHandling = NullValueHandling.Ignore)]
        public string Deprecation { get; set; }

        [JsonProperty(PropertyName = "href", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Href { get; set; }

        /// <summary>
        /// Set only by constructors: the bool constructor sets it directly, the params constructor
        /// sets it to true when given parameters, and the others leave it null.
        /// </summary>
        [Required]
        [JsonProperty(PropertyName = "templated", NullValueHandling = NullValueHandling.Ignore)]
        public bool? Templated { get; private set; }

        [JsonProperty(PropertyName = "items", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public IList<Link> Items { get; set; }

        #endregion

        #region Methods

        private string CreateLink(params object[] parameters)
        {
            var queryParameters = parameters.Aggregate(
                string.Empty, (current, parameter) => current + string.Format("{{?{0}}}", parameter));

            if (string.IsNullOrEmpty(queryParameters))
            {
                return this._hRef;
            }

            try
            {
                var url = new System.Uri(this._hRef + queryParameters);
                return url.OriginalString;
            }
            catch (System.Exception exception)
            {
                // If the combined string is not a valid absolute URI, the error is logged and the
                // plain base href is returned without template expressions.
                WebApiHelper.Logger.Fatal(exception);
            }

            return this._hRef;
        }

        #endregion
    }
}
