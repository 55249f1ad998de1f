/*
 * Finds the Text for a key in the current UI culture, or returns null; SoftwareUpdate then falls
 * back to the untranslated value.
 */
using System;
using System.Collections.Generic;
using System.Linq;

// ReSharper disable once CheckNamespace
namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    internal class TranslationHelper
    {
        public static string Translate(string key, List<Translation> translationDictionaries)
        {
            if (translationDictionaries == null)
                return null;

            var cultureCode = System.Threading.Thread.CurrentThread.CurrentUICulture.Name;
            if (string.IsNullOrWhiteSpace(cultureCode))
                return null;

            // Culture must match exactly and the key ignores case: under UI culture de-DE, key
            // name finds an entry Name stored under de-DE but not one stored under de.
            return translationDictionaries.Where(x => x.CultureName == cultureCode && String.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase)).Select(x => x.Text).FirstOrDefault();
        }

    }
}
