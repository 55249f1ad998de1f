namespace Evvovik.Registry.Server.Plugin.Api.Data
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;

    using Framework.Plugin;

    using Newtonsoft.Json;

    /// <summary>
    /// The link.
    /// </summary>
    public class Link
    {
        /// <summary>
        /// The _h ref.
        /// </summary>
        private readonly string _hRef;

        /// <summary>
        /// Initializes a new instance of the <see cref="Link"/> class.
        /// </summary>
        public Link()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Link"/> class.
        /// </summary>
        /// <param name="hRef">
        /// The h ref.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="templated">
        /// The templated.
        /// </param>
        public Link(string hRef, string name, bool templated)
        {
            // Unlike the params overload, this one sets Templated even when it is false.
            this.Href = hRef;
            this.Name = name;
            this.Templated = templated;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Link"/> class.
        /// </summary>
        /// <param name="hRef">
        /// The h ref.
        /// </param>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        public Link(string hRef, string name, params object[] parameters)
        {
            // The href gets one template segment per parameter. Templated is set only when
            // parameters are given; otherwise it stays null and the key is omitted. A call with
            // just two strings resolves to this overload with an empty array.
            this._hRef = hRef;
            this.Name = name;
            this.Href = this.CreateLink(parameters);
            if (parameters != null && parameters.Any())
            {
                this.Templated = true;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Link"/> class.
        /// </summary>
        /// <param name="name">
        /// The name.
        /// </param>
        /// <param name="items">
        /// The items.
        /// </param>
        public Link(string name, IList<Link> items)
        {
            // A named group of links. The HAL formatter writes it as an array instead of a single
            // link object.
            this.Name = name;
            this.Items = items;
        }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        [JsonProperty(PropertyName = "title", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the deprecation.
        /// </summary>
        [JsonProperty(PropertyName = "deprecation", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Deprecation { get; set; }

        /// <summary>
        /// Gets or sets the h ref.
        /// </summary>
        [JsonProperty(PropertyName = "href", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public string Href { get; set; }

        /// <summary>
        /// Gets or sets the templated.
        /// </summary>
        [JsonProperty(PropertyName = "templated", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public bool? Templated { get; private set; }

        /// <summary>
        /// Gets the items.
        /// </summary>
        [JsonProperty(PropertyName = "items", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public IList<Link> Items { get; set; }

        /// <summary>
        /// Creates the create link.
        /// </summary>
        /// <param name="parameters">
        /// The parameters.
        /// </param>
        /// <returns>
        /// The <see cref="string"/>.
        /// </returns>
        private string CreateLink(params object[] parameters)
        {
            var stringBuilder = parameters.Aggregate(string.Empty, (current, parameter) => current + string.Format("{{?{0}}}", parameter));
            // With no parameters, the base href is returned unchanged.
            if (string.IsNullOrEmpty(stringBuilder))
            {
                return this._hRef;
            }

            try
            {
                // The combined string must parse as an absolute Uri. Otherwise the error is logged
                // and the base href is returned without the template.
                var uri = new Uri(this._hRef + stringBuilder);
                return uri.OriginalString;
            }
            catch (Exception exception)
            {
                WebApiHelper.Logger.Fatal(exception);
            }

            return this._hRef;
        }
    }
}
