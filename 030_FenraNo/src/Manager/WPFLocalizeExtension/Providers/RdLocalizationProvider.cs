using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;

namespace FenraNo.Manager.WPFLocalizeExtension.Providers
{
    /// <summary>
    /// Localization provider over XAML resource dictionaries: the key "assembly:dictionary:key" is looked up
    /// in "/assembly;component/dictionary.{culture}.xaml", then in the dictionaries of the parent cultures,
    /// then in the neutral "/assembly;component/dictionary.xaml". A key without assembly and dictionary is
    /// looked up in the application's resources.
    /// </summary>
    public class RdLocalizationProvider : global::WPFLocalizeExtension.Providers.ILocalizationProvider
    {
        private static readonly Lazy<RdLocalizationProvider> instance = new Lazy<RdLocalizationProvider>(() => new RdLocalizationProvider());

        // Loaded dictionaries by pack path; null marks a path that does not exist, so it is not tried again.
        private readonly Dictionary<string, ResourceDictionary> loaded = new Dictionary<string, ResourceDictionary>(StringComparer.OrdinalIgnoreCase);
        private readonly object sync = new object();

        private RdLocalizationProvider()
        {
        }

        public static RdLocalizationProvider Instance => instance.Value;

        public ObservableCollection<CultureInfo> AvailableCultures { get; } = new ObservableCollection<CultureInfo>();

        public object GetLocalizedObject(string key, DependencyObject target, CultureInfo culture)
        {
            if (string.IsNullOrEmpty(key))
                return null;

            var parts = key.Split(new[] { ':' }, 3);
            if (parts.Length < 3)
            {
                var resourceKey = parts[parts.Length - 1];
                return (target as FrameworkElement)?.TryFindResource(resourceKey) ?? Application.Current?.TryFindResource(resourceKey);
            }

            var assembly = parts[0];
            var dictionary = parts[1];
            var resourceName = parts[2];
            for (var c = culture ?? CultureInfo.CurrentUICulture; ; c = c.Parent)
            {
                var name = string.IsNullOrEmpty(c.Name) ? dictionary : dictionary + "." + c.Name;
                var resources = Load(assembly, name, c);
                if (resources != null && resources.Contains(resourceName))
                    return resources[resourceName];
                if (string.IsNullOrEmpty(c.Name))
                    return null;
            }
        }

        private ResourceDictionary Load(string assembly, string name, CultureInfo culture)
        {
            var path = "/" + assembly + ";component/" + name + ".xaml";
            lock (sync)
            {
                if (loaded.TryGetValue(path, out var cached))
                    return cached;

                ResourceDictionary resources = null;
                try
                {
                    resources = new ResourceDictionary { Source = new Uri(path, UriKind.Relative) };
                }
                catch (Exception)
                {
                    // No such dictionary in that assembly: the next, less specific one is tried.
                }
                loaded[path] = resources;

                if (resources != null && !AvailableCultures.Contains(culture))
                    AvailableCultures.Add(culture);
                return resources;
            }
        }
    }
}
