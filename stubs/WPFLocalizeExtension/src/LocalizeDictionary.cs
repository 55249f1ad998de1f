// Stand-in for WPFLocalizeExtension's LocalizeDictionary (WPFLocalizeExtension.Engine): the one instance
// that holds the current culture and the default provider, and resolves keys through that provider.
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Globalization;
using System.Threading;
using WPFLocalizeExtension.Providers;

namespace WPFLocalizeExtension.Engine
{
    public sealed class LocalizeDictionary
    {
        private static readonly LocalizeDictionary instance = new LocalizeDictionary();
        private CultureInfo culture = CultureInfo.CurrentUICulture;
        private ILocalizationProvider defaultProvider;

        private LocalizeDictionary()
        {
            MergedAvailableCultures = new ObservableCollection<CultureInfo> { CultureInfo.InvariantCulture };
        }

        public static LocalizeDictionary Instance => instance;

        /// <summary>Raised after Culture changed, so that bound localized values are looked up again.</summary>
        public event EventHandler CultureChanged;

        /// <summary>The culture in which values are looked up.</summary>
        public CultureInfo Culture
        {
            get => culture;
            set
            {
                if (value == null)
                    throw new ArgumentNullException(nameof(value));
                if (Equals(culture, value))
                    return;

                culture = value;
                if (SetCurrentThreadCulture)
                {
                    Thread.CurrentThread.CurrentCulture = value;
                    Thread.CurrentThread.CurrentUICulture = value;
                }
                CultureChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>Whether a change of Culture also sets the current thread's cultures.</summary>
        public bool SetCurrentThreadCulture { get; set; } = true;

        /// <summary>Whether the invariant culture is offered among the available cultures.</summary>
        public bool IncludeInvariantCulture { get; set; } = true;

        /// <summary>The cultures of every provider that was set, with the invariant culture.</summary>
        public ObservableCollection<CultureInfo> MergedAvailableCultures { get; }

        /// <summary>The provider that resolves keys; its cultures join MergedAvailableCultures.</summary>
        public ILocalizationProvider DefaultProvider
        {
            get => defaultProvider;
            set
            {
                if (ReferenceEquals(defaultProvider, value))
                    return;
                if (defaultProvider?.AvailableCultures != null)
                    defaultProvider.AvailableCultures.CollectionChanged -= OnProviderCulturesChanged;

                defaultProvider = value;
                if (defaultProvider?.AvailableCultures == null)
                    return;

                defaultProvider.AvailableCultures.CollectionChanged += OnProviderCulturesChanged;
                foreach (var c in defaultProvider.AvailableCultures)
                    AddCulture(c);
            }
        }

        /// <summary>The value of key in dictionary of assembly for the culture, from the default provider; null if none.</summary>
        public object GetLocalizedObject(string assembly, string dictionary, string key, CultureInfo culture)
        {
            if (DefaultProvider == null || string.IsNullOrEmpty(key))
                return null;
            return DefaultProvider.GetLocalizedObject(FullKey(assembly, dictionary, key), null, culture ?? Culture);
        }

        /// <summary>Joins the parts to "assembly:dictionary:key", leaving out missing leading parts.</summary>
        internal static string FullKey(string assembly, string dictionary, string key)
        {
            if (!string.IsNullOrEmpty(assembly))
                return assembly + ":" + (dictionary ?? string.Empty) + ":" + key;
            return string.IsNullOrEmpty(dictionary) ? key : dictionary + ":" + key;
        }

        private void OnProviderCulturesChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems == null)
                return;
            foreach (CultureInfo c in e.NewItems)
                AddCulture(c);
        }

        private void AddCulture(CultureInfo c)
        {
            if (c != null && !MergedAvailableCultures.Contains(c))
                MergedAvailableCultures.Add(c);
        }
    }
}
