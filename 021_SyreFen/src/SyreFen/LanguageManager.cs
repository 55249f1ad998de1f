// LanguageManager: the installer's texts in the chosen installer language and the language-code
// helpers, written from their callers. Each language is a file Languages\<code>.xml beside the
// assembly: <Language code="en-US"><Text key="Next">Next</Text>...</Language>; a key missing in the
// chosen language falls back to en-US.
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace SyreFen
{
    public class SelectedLanguage
    {
        public string languageCode;
        public string languageFolder;
    }

    public static class LanguageManager
    {
        public const string DefaultLanguageCode = "en-US";
        private static SelectedLanguage m_selected = new SelectedLanguage { languageCode = DefaultLanguageCode };

        public static string DefaultLanguageFolder
        {
            get { return Path.Combine(Path.GetDirectoryName(typeof(LanguageManager).Assembly.Location), "Languages"); }
        }

        /// <summary>Chooses the installer language; folder null means the Languages folder beside the assembly.</summary>
        public static void SetSelLang(string langcode, string languageFolder)
        {
            m_selected = new SelectedLanguage
            {
                languageCode = string.IsNullOrEmpty(langcode) ? DefaultLanguageCode : langcode,
                languageFolder = languageFolder ?? DefaultLanguageFolder
            };
        }

        public static SelectedLanguage GetSelLang()
        {
            return m_selected;
        }

        /// <summary>Full path of the chosen language's file; en-US when that language has none.</summary>
        public static string GetSelLangFullPath()
        {
            string folder = m_selected.languageFolder ?? DefaultLanguageFolder;
            string file = Path.Combine(folder, m_selected.languageCode + ".xml");
            return File.Exists(file) ? file : Path.Combine(folder, DefaultLanguageCode + ".xml");
        }

        private static string Lookup(string file, string key)
        {
            if (!File.Exists(file))
                return null;
            var text = XDocument.Load(file).Root.Elements("Text").FirstOrDefault(t => (string)t.Attribute("key") == key);
            return text == null ? null : text.Value;
        }

        /// <summary>Text of that key; empty when no language file holds it.</summary>
        public static string ResolveText(string key)
        {
            string folder = m_selected.languageFolder ?? DefaultLanguageFolder;
            return Lookup(GetSelLangFullPath(), key) ?? Lookup(Path.Combine(folder, DefaultLanguageCode + ".xml"), key) ?? string.Empty;
        }

        public static string GetNativeNameFromLangCode(string langcode)
        {
            if (string.IsNullOrEmpty(langcode))
                return string.Empty;
            try
            {
                return new CultureInfo(langcode).NativeName;
            }
            catch (CultureNotFoundException)
            {
                return langcode;
            }
        }

        public static string GetLangCodeFromNativeName(string nativename)
        {
            var culture = CultureInfo.GetCultures(CultureTypes.SpecificCultures).FirstOrDefault(c => c.NativeName == nativename);
            return culture == null ? DefaultLanguageCode : culture.Name;
        }

        /// <summary>The code in the list whose native name is the given one; empty when none.</summary>
        public static string GetLangCodeFromCodeList(string nativename, ArrayList codelist)
        {
            foreach (string code in codelist)
            {
                if (GetNativeNameFromLangCode(code) == nativename)
                    return code;
            }
            return string.Empty;
        }

        public static bool IsValidAppLang(string langcode, ArrayList codelist)
        {
            return !string.IsNullOrEmpty(langcode) && codelist != null && codelist.Cast<string>().Any(c => string.Equals(c, langcode, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Writes key=value into the appSettings of the product's program config
        /// (&lt;installdir&gt;&lt;AppBaseName&gt;.exe.config); nothing is written when that file is missing.
        /// </summary>
        public static bool WriteValueToConfig(string installdir, string appproductname, string appbasename, string value, string key)
        {
            string config = installdir + appbasename + ".exe.config";
            if (!File.Exists(config))
            {
                BootstrapperApp.Model.Engine.Log(Microsoft.Tools.WindowsInstallerXml.Bootstrapper.LogLevel.Verbose, "LM: No config for " + appproductname + ": " + config);
                return false;
            }
            var doc = XDocument.Load(config);
            var settings = doc.Root.Element("appSettings");
            if (settings == null)
                doc.Root.Add(settings = new XElement("appSettings"));
            var entry = settings.Elements("add").FirstOrDefault(e => (string)e.Attribute("key") == key);
            if (entry == null)
                settings.Add(entry = new XElement("add", new XAttribute("key", key)));
            entry.SetAttributeValue("value", value ?? string.Empty);
            doc.Save(config);
            return true;
        }
    }
}
