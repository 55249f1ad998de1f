namespace Evvovik.Framework.Plugin.Data
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;

    using Newtonsoft.Json;

    /*  Hier muss die Converter-Klasse des Media-Formaters angeteilt werden, weil Newtonsoft
     *  automatisch den Wert (in diesem Fall ein Linkliste) in dem "_links" nicht in ein liste von Link
     *  serialisiert und der Muss einen Converter am Datentype drangehängt werden
     */
    [JsonConverter(typeof(Formatter.HalMediaTypeFormatter))]
    public class LinkDto
    {
        /// <summary>
        /// Das ist hier eine liste und nicht als Dictionary mit mehere Link-Objeke / -Instanzen, weil nach das
        /// HAL-Spezification ist in der liste (des dictionaries) genau das Objekt 'href' zu erwarten. 
        /// z.B. 
        /// list[0] als Name für das Objekt ist 'href' und aufbau "href": { "href": "http://..."}
        /// 
        /// aus dem HAL-Spec
        /// "The value of a link is not an array of Link Objects, it's just a single Link Object 
        /// (or an array of length 1 is also allowed)"
        /// Darum wird hier eine list verwendet und nicht ein Dictonary
        /// </summary>
        #region Properties

        [Required]
        [JsonProperty(PropertyName = "items", NullValueHandling = NullValueHandling.Ignore)]
        public IList<Link> Items { get; set; }

        #endregion
    }
}
