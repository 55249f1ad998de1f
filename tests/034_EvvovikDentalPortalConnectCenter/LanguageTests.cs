/*
 * Drives the language switch through the configuration view model and the application controller,
 * then asks the resource helper which culture names have texts. Cultures are thread-wide and
 * dictionary-wide state, so the original values are saved first and put back in finally, whatever
 * the asserts do.
 */
using System.Globalization;
using System.Threading;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.ViewModel;
using WPFLocalizeExtension.Engine;
using Xunit;

namespace Evvovik.Tests.ConnectCenter
{
    public class LanguageTests
    {
        [Fact]
        public void TheLanguageSwitchesAmongTheSixAndIgnoresAnUnknownName()
        {
            var uiCulture = Thread.CurrentThread.CurrentUICulture;
            var culture = Thread.CurrentThread.CurrentCulture;
            var dictionaryCulture = LocalizeDictionary.Instance.Culture;
            try
            {
                var config = new ConfigViewModel();
                Assert.Equal(6, config.LanguageConfigs.Count);
                foreach (var language in config.LanguageConfigs)
                {
                    // Each entry must set the dictionary culture to its own CultureInfo.
                    config.CmdSelectLanguage.Execute(language);
                    Assert.Equal(language.CultureInfo, LocalizeDictionary.Instance.Culture);
                }

                var controller = new ApplicationController();
                controller.ChangeLanguage("fr-FR");
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentUICulture.Name);
                // An unknown name must leave the previous culture in place without throwing.
                controller.ChangeLanguage("no-such-culture-name");
                Assert.Equal("fr-FR", Thread.CurrentThread.CurrentUICulture.Name);

                // A start notification's culture is taken only where the program's texts exist.
                var resources = new ResourceHelper();
                Assert.True(resources.TranslationsAvailable("en-GB"));
                // An empty name counts as having no translations.
                Assert.False(resources.TranslationsAvailable(""));
                Assert.False(resources.TranslationsAvailable("no-such-culture-name"));
            }
            finally
            {
                LocalizeDictionary.Instance.Culture = dictionaryCulture;
                Thread.CurrentThread.CurrentUICulture = uiCulture;
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }
    }
}
