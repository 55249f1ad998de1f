/*
 * Builds a fixed list of six selectable languages and a command that switches the application's
 * localization culture. A view binds the list and executes CmdSelectLanguage with the chosen entry
 * as its parameter. The subscription forwards that parameter to _selectLanguage, which writes its
 * culture into the shared LocalizeDictionary singleton.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using ReactiveUI;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Interfaces;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Models;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Properties;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using WPFLocalizeExtension.Engine;

namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.ViewModel
{
    public class ConfigViewModel :
        AbstractViewModel,
        IConfigViewModel
    {
        public IReactiveCommand CmdSelectLanguage { get; private set; }
        public IList<LanguageConfig> LanguageConfigs { get; private set; }

        public ConfigViewModel()
        {
            var cmdSelectLanguage = ReactiveCommand.Create();
            // Each execution's parameter is passed to _selectLanguage; Create() without a
            // canExecute observable leaves the command always executable.
            cmdSelectLanguage.Subscribe(_selectLanguage);
            CmdSelectLanguage = cmdSelectLanguage;
            // The display names are read from Strings once, here, so the list texts are not
            // re-read when the culture later changes.
            LanguageConfigs = new List<LanguageConfig>
            {
                new LanguageConfig
                {
                    // GetCultureInfo returns cached read-only instances and throws
                    // CultureNotFoundException for an unknown name.
                    CultureInfo = CultureInfo.GetCultureInfo("de-DE"),
                    Language = Strings.Languages_deutsch
                },
                new LanguageConfig
                {
                    CultureInfo = CultureInfo.GetCultureInfo("en-GB"),
                    Language = Strings.Languages_english
                },
                new LanguageConfig
                {
                    CultureInfo = CultureInfo.GetCultureInfo("es-ES"),
                    Language = Strings.Languages_español
                },
                new LanguageConfig
                {
                    CultureInfo = CultureInfo.GetCultureInfo("fr-FR"),
                    Language = Strings.Languages_français
                },
                new LanguageConfig
                {
                    CultureInfo = CultureInfo.GetCultureInfo("it-IT"),
                    Language = Strings.Languages_italiano
                },
                new LanguageConfig
                {
                    CultureInfo = CultureInfo.GetCultureInfo("pt-PT"),
                    Language = Strings.Languages_portuguese
                }
            };
        }

        private void _selectLanguage(object o)
        {
            // "as" yields null both for a null parameter and for any non-LanguageConfig object, so
            // such executions change nothing.
            var lang = o as LanguageConfig;
            if (lang != null)
            {
                // The singleton's culture is shared, so this switches localization for every bound
                // view, not only the config view.
                LocalizeDictionary.Instance.Culture = lang.CultureInfo;
            }
        }
    }
}
