/*
 * Builds a HAL link whose href can carry URI-template query parts: each constructor parameter adds
 * a "{?name}" segment, and when any are given the link is marked templated. If the combined string
 * is not accepted as an absolute Uri, the error is logged through the Domain singleton and the
 * plain href is used.
 */
namespace Evvovik.Framework.Data
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using Newtonsoft.Json;

    public class Link
    {
        private readonly string _hRef;

        public Link()
        {
        }

        public Link(string hRef, string name = "self", params object[] parameters)
        {
            Name = name;
            // _hRef must be set before CreateLink runs, because CreateLink reads the field rather
            // than taking it as an argument.
            _hRef = hRef;
            Href = CreateLink(parameters);

            if (parameters != null && parameters.Any())
            {
                // Without parameters Templated stays null, so the "templated" key is left out of
                // the JSON.
                Templated = true;
            }
        }

        /// <summary>
        /// JsonIgnore keeps Name out of the JSON in both directions, whatever the JsonProperty
        /// attribute says.
        /// </summary>
        [JsonProperty(PropertyName = "name", NullValueHandling = NullValueHandling.Ignore)]
        [JsonIgnore]
        [Required]
        public string Name { get; set; }

        [Required]
        [JsonProperty(PropertyName = "href", NullValueHandling = NullValueHandling.Ignore)]
        public string Href { get; set; }

        [JsonProperty(PropertyName = "templated", NullValueHandling = NullValueHandling.Ignore)]
        [Required]
        public bool? Templated { get; private set; }

        private string CreateLink(params object[] parameters)
        {
            // Each parameter becomes its own segment: for "id" and "page" the result is
            // "{?id}{?page}", and with no parameters it is the empty string.
            string templatedValue = parameters.Aggregate(
                string.Empty, (current, parameter) => current + string.Format("{{?{0}}}", parameter));

            if (string.IsNullOrEmpty(templatedValue))
            {
                return _hRef;
            }

            try
            {
                var absoluteUri = new Uri(_hRef + templatedValue);
                return (absoluteUri.OriginalString);
            }
            catch (Exception e)
            {
                Domain.Instance().Logger.Fatal(e);
            }

            return _hRef;
        }
    }
}
