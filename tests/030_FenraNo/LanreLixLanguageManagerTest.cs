/*
 * Drives the static LanreLixLanguageManager through WPFLocalizeExtension with TableProvider as the
 * default provider, whose values are keyed "culture|assembly:dictionary:key". UseProvider sets
 * each test's starting point: a fresh provider, culture de-DE and no exception for missing keys.
 * The manager's state is static, so the tests share one collection and each uses keys of its own,
 * which keeps dictionaries registered by other tests from changing results. Lookups walk the
 * registered dictionaries in order; culture changes raise CultureChanged and update bound
 * properties.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using FenraNo.Manager;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Providers;
using Xunit;

namespace Evvovik.Tests.FenraNo
{
    /// <summary>
    /// The language manager's lookup over its registered dictionaries, with a provider that holds the
    /// values of "assembly:dictionary:key" per culture name.
    /// </summary>
    [Collection("LanreLixLanguageManager")]
    public class LanreLixLanguageManagerTest
    {
        /// <summary>
        /// Answers only from its table: de-DE|Asm:First:IDS_Test_Order is found when culture de-DE
        /// asks for Asm:First:IDS_Test_Order; anything absent gives null.
        /// </summary>
        private class TableProvider : ILocalizationProvider
        {
            public readonly Dictionary<string, object> Values = new Dictionary<string, object>();

            /// <summary>
            /// Only de-DE is offered, which the culture list check below relies on.
            /// </summary>
            public ObservableCollection<CultureInfo> AvailableCultures { get; } = new ObservableCollection<CultureInfo> { new CultureInfo("de-DE") };

            public object GetLocalizedObject(string key, DependencyObject target, CultureInfo culture)
            {
                return Values.TryGetValue(culture.Name + "|" + key, out var value) ? value : null;
            }
        }

        /// <summary>
        /// A plain DependencyObject with one string Text property, used as a binding target.
        /// </summary>
        private class Label : DependencyObject
        {
            public static readonly DependencyProperty TextProperty =
                DependencyProperty.Register("Text", typeof(string), typeof(Label), new PropertyMetadata(null));
        }

        /// <summary>
        /// Dictionaries are registered under this assembly's name because the manager skips
        /// assemblies that are not loaded.
        /// </summary>
        private static readonly string TestAssembly = typeof(LanreLixLanguageManagerTest).Assembly.GetName().Name;

        private static TableProvider UseProvider()
        {
            var provider = new TableProvider();
            LocalizeDictionary.Instance.DefaultProvider = provider;
            LocalizeDictionary.Instance.SetCurrentThreadCulture = false;
            LanreLixLanguageManager.CurrentCulture = new CultureInfo("de-DE");
            // Reset here because one test turns it on, and a missing key would then throw in the
            // others.
            LanreLixLanguageManager.CrashOnKeyNotFound = false;
            return provider;
        }

        [Fact]
        public void TranslateString_TakesTheFirstNonBlankValue_InRegistrationOrder_SkippingAssembliesNotLoaded()
        {
            var provider = UseProvider();
            // Registered first, so the lookup meets it first; its value "never read" must not be
            // returned.
            LanreLixLanguageManager.AddResourceDictionary("Not.Loaded.Assembly", "Strings");
            LanreLixLanguageManager.AddResourceDictionary(TestAssembly, "First");
            LanreLixLanguageManager.AddResourceDictionary(TestAssembly, "Second");
            provider.Values["de-DE|Not.Loaded.Assembly:Strings:IDS_Test_Order"] = "never read";
            // Whitespace counts as blank, so the lookup moves on to Second.
            provider.Values["de-DE|" + TestAssembly + ":First:IDS_Test_Order"] = "  ";
            provider.Values["de-DE|" + TestAssembly + ":Second:IDS_Test_Order"] = "Auftrag";

            // The result also names the assembly and dictionary the value came from.
            var value = LanreLixLanguageManager.TryRetrieveValue("IDS_Test_Order");

            Assert.Equal("Auftrag", value.Value);
            Assert.Equal(TestAssembly, value.Assembly);
            Assert.Equal("Second", value.Dictionary);
            Assert.Equal("Auftrag", LanreLixLanguageManager.TranslateString("IDS_Test_Order", "fallback"));
        }

        [Fact]
        public void MissingKey_GivesTheDefault_OrThrowsWhenCrashOnKeyNotFound()
        {
            UseProvider();
            LanreLixLanguageManager.AddResourceDictionary(TestAssembly, "First");

            // A missing key gives the default, and TryRetrieveValue gives a null value.
            Assert.Equal("fallback", LanreLixLanguageManager.TranslateString("IDS_Test_Missing", "fallback"));
            Assert.Null(LanreLixLanguageManager.TryRetrieveValue("IDS_Test_Missing").Value);
            // A blank key comes back as itself, not as the default.
            Assert.Equal(" ", LanreLixLanguageManager.TranslateString(" ", "fallback"));

            LanreLixLanguageManager.CrashOnKeyNotFound = true;
            try
            {
                Assert.Throws<KeyNotFoundException>(() => LanreLixLanguageManager.TranslateString("IDS_Test_Missing"));
            }
            finally
            {
                // Reset even when the assertion fails, so other tests get the default back.
                LanreLixLanguageManager.CrashOnKeyNotFound = false;
            }
        }

        [Fact]
        public void CurrentCulture_RaisesCultureChangedOnlyOnChange_AndLooksUpInTheNewCulture()
        {
            var provider = UseProvider();
            LanreLixLanguageManager.AddResourceDictionary(TestAssembly, "First");
            provider.Values["de-DE|" + TestAssembly + ":First:IDS_Test_Send"] = "Senden";
            provider.Values["en-US|" + TestAssembly + ":First:IDS_Test_Send"] = "Send";
            var changes = new List<CultureChangeEventArgs>();
            EventHandler<CultureChangeEventArgs> handler = (s, e) => changes.Add(e);
            LanreLixLanguageManager.CultureChanged += handler;
            try
            {
                // de-DE is already current from UseProvider, so this set raises nothing; only the
                // switch to en-US raises one change.
                LanreLixLanguageManager.CurrentCulture = new CultureInfo("de-DE");
                LanreLixLanguageManager.CurrentCulture = new CultureInfo("en-US");
            }
            finally
            {
                LanreLixLanguageManager.CultureChanged -= handler;
            }

            var change = Assert.Single(changes);
            Assert.Equal("de-DE", change.OldCultureInfo.Name);
            Assert.Equal("en-US", change.NewCultureInfo.Name);
            // After the change, lookups use the en-US value.
            Assert.Equal("Send", LanreLixLanguageManager.TranslateString("IDS_Test_Send"));

            // The provider's cultures are offered, the invariant one only when asked for.
            LocalizeDictionary.Instance.IncludeInvariantCulture = false;
            // The list holds the provider's de-DE but not the invariant culture, since
            // IncludeInvariantCulture is false.
            var cultures = new List<CultureInfo>(LanreLixLanguageManager.AvailabileCultures);
            Assert.Contains(new CultureInfo("de-DE"), cultures);
            Assert.DoesNotContain(CultureInfo.InvariantCulture, cultures);
        }

        [Fact]
        public void BindDependencyProperty_FollowsTheCulture_ButKyKgShowsTheKeyOnly()
        {
            var provider = UseProvider();
            LanreLixLanguageManager.AddResourceDictionary(TestAssembly, "First");
            provider.Values["de-DE|" + TestAssembly + ":First:IDS_Test_Title"] = "Titel";
            provider.Values["en-US|" + TestAssembly + ":First:IDS_Test_Title"] = "Title";
            provider.Values["ky-KG|" + TestAssembly + ":First:IDS_Test_Title"] = "Аталыш";

            var label = new Label();
            // An unknown key is not bound and returns false.
            Assert.False(LanreLixLanguageManager.BindDependencyProperty("IDS_Test_Unknown", label, Label.TextProperty));
            Assert.True(LanreLixLanguageManager.BindDependencyProperty("IDS_Test_Title", label, Label.TextProperty));
            Assert.Equal("Titel", label.GetValue(Label.TextProperty));
            LanreLixLanguageManager.CurrentCulture = new CultureInfo("en-US");
            // The bound property follows the culture change without binding again.
            Assert.Equal("Title", label.GetValue(Label.TextProperty));

            LanreLixLanguageManager.CurrentCulture = new CultureInfo("ky-KG");
            var keyLabel = new Label();
            Assert.True(LanreLixLanguageManager.BindDependencyProperty("IDS_Test_Title", keyLabel, Label.TextProperty));
            // With ky-KG the bound property shows the key itself, although the provider has a
            // ky-KG value.
            Assert.Equal("IDS_Test_Title", keyLabel.GetValue(Label.TextProperty));
        }
    }
}
