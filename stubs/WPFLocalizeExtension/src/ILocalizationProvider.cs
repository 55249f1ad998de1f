// Stand-in for WPFLocalizeExtension's provider contract (WPFLocalizeExtension.Providers): a source that
// turns a full key "assembly:dictionary:key" into a localized object for a culture.
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;

namespace WPFLocalizeExtension.Providers
{
    public interface ILocalizationProvider
    {
        /// <summary>Cultures for which this provider holds values.</summary>
        ObservableCollection<CultureInfo> AvailableCultures { get; }

        /// <summary>The value of the key ("assembly:dictionary:key", or "dictionary:key", or "key") in the culture; null if none.</summary>
        object GetLocalizedObject(string key, DependencyObject target, CultureInfo culture);
    }
}
