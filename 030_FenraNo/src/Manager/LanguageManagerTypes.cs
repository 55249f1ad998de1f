/*
 * Holds the data passed around by the language manager: the old and new culture for a culture
 * change, and an assembly and dictionary pair with an optional looked-up value.
 */
using System.Globalization;

namespace FenraNo.Manager
{
    public class CultureChangeEventArgs
    {
        public CultureInfo OldCultureInfo { get; set; }

        public CultureInfo NewCultureInfo { get; set; }
    }

    internal class StringDictionary
    {
        public string Assembly { get; set; }

        public string Dictionary { get; set; }
    }

    public class StringDictionaryValue
    {
        public string Assembly { get; set; }

        public string Dictionary { get; set; }

        public string Value { get; set; }
    }
}
