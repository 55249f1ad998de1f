using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Windows;
using WPFLocalizeExtension.Engine;
using WPFLocalizeExtension.Extensions;
using WPFLocalizeExtension.Providers;
using NLog;
using FenraNo.Diagnostics;
using FenraNo.Manager.WPFLocalizeExtension.Providers;

namespace FenraNo.Manager
{
    /// <summary>
    /// Static facade over LocalizeDictionary.Instance; lookups walk the registered dictionaries in
    /// the order they were added, and the first non-blank hit wins.
    /// </summary>
    public static class LanreLixLanguageManager
    {
        #region Private Fields

        private static readonly List<StringDictionary> SearchDictionaries = new List<StringDictionary>();

        #endregion Private Fields        
        #region Public Methods

        /// <summary>
        /// Adds the Resource Dictionary which is used for searching the keys in case the key is not found in the Global Resource Dictionary
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="dictionary">The dictionary.</param>
        public static void AddResourceDictionary(string assembly, string dictionary)
        {
            // Duplicate detection relies on StringDictionary equality; registering the same
            // assembly/dictionary pair twice adds it only once if that type compares by value.
            var d = new StringDictionary { Assembly = assembly, Dictionary = dictionary };
            if (SearchDictionaries.Contains(d))
                return;

            SearchDictionaries.Add(d);
        }

        /// <summary>
        /// Initializes the <see cref="LanreLixLanguageManager"/> class.
        /// </summary>
        static LanreLixLanguageManager()
        {
            IsInitialized = false;
        }

        /// <summary>
        /// Translate a key
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public static string TranslateString(string key, string defaultValue = "")
        {
            // Null, empty or whitespace keys are returned unchanged without searching, so
            // defaultValue is not applied to them.
            if (string.IsNullOrWhiteSpace(key))
                return key;

            // defaultValue is used only when no dictionary held the key and CrashOnKeyNotFound is
            // off.
            return TryRetrieveValue(key).Value ?? defaultValue;
        }
        #endregion Public Methods

        #region Internal Methods

        /// <summary>
        /// Gets the localized string.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public static StringDictionaryValue TryRetrieveValue(string key)
        {
            var result = new StringDictionaryValue();

            //Search atInit Dictioniarries
            try
            {
                foreach (var searchDictionary in SearchDictionaries)
                {
                    // Any failure in one dictionary only skips that dictionary; it never aborts
                    // the whole search.
                    try
                    {
                        // Skips dictionaries whose assembly is not in the current AppDomain, so a
                        // lookup never loads or touches an assembly that has not been loaded yet.
                        if (!IsCorrectAssemblyLoaded(searchDictionary.Assembly))
                            continue;

                        var c = LocalizeDictionary.Instance.GetLocalizedObject(
                            searchDictionary.Assembly,
                            searchDictionary.Dictionary,
                            key,
                            LocalizeDictionary.Instance.Culture) as string;

                        // A blank or whitespace translation counts as missing, so the search falls
                        // through to the next dictionary.
                        if (string.IsNullOrWhiteSpace(c))
                            continue;

                        // Under the ky-KG culture the key itself is returned instead of the
                        // translation, but only when a translation exists; Assembly and Dictionary
                        // are still filled in.
                        if (LocalizeDictionary.Instance.Culture.Name =="ky-KG" )
                        {
                            c = key;
                        }


                        result.Value = c;
                        result.Assembly = searchDictionary.Assembly;
                        result.Dictionary = searchDictionary.Dictionary;

                        return result;
                    }
                    catch
                    {
                        //nothing
                    }
                }
            }
            catch
            {
                //nothing
            }
            // Value stays null only if no dictionary produced a non-blank string.
            if (result.Value != null)
                return result;

            // With CrashOnKeyNotFound set, a missing key throws KeyNotFoundException; otherwise it
            // is traced and an empty result comes back with a null Value.
            if (CrashOnKeyNotFound)
            {
                throw new KeyNotFoundException(key);
            }
            else
            {
                LanreLixLogger.Trace(string.Format("Failed to get the value for {0}", key));
            }

            return result;
        }

        /// <summary>
        /// Is the assembly already loaded?
        /// </summary>
        /// <param name="name">Assemblyname</param>
        /// <returns></returns>
        private static bool IsCorrectAssemblyLoaded(string name)
        {
            // SingleOrDefault throws if two loaded assemblies share the name; that exception is
            // swallowed by the caller's catch and the dictionary is skipped.
            var assembly = AppDomain.CurrentDomain.GetAssemblies().SingleOrDefault(a => a.GetName().Name == name);
            if (HasAssemblyLocation(assembly, name))
                return true;

            // Assemblies without a Location are accepted when their CodeBase file name is a prefix
            // of the requested name, e.g. CodeBase ".../Foo.dll" gives "Foo", which matches "Foo"
            // and "Foo.Bar".
            return HasAssemblyCorrectDLL(assembly, name);
        }

        /// <summary>
        /// Determines whether the specified assembly has location.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="name">The name.</param>
        /// <returns>
        ///   <c>true</c> if the specified assembly has location; otherwise, <c>false</c>.
        /// </returns>
        private static bool HasAssemblyLocation(Assembly assembly, string name)
        {
            // Throws when no assembly matched (assembly is null); the caller's catch turns that
            // into a skipped dictionary.
            if (!string.IsNullOrWhiteSpace(assembly.Location))
                return true;

            return false;
        }

        /// <summary>
        /// Determines whether [has assembly correct DLL] [the specified assembly].
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="name">The name.</param>
        /// <returns>
        ///   <c>true</c> if [has assembly correct DLL] [the specified assembly]; otherwise, <c>false</c>.
        /// </returns>
        private static bool HasAssemblyCorrectDLL(Assembly assembly, string name)
        {
            var fileName = assembly.CodeBase?.Split('/').Last();
            var assemblyFileName = GetFileNameWithoutExtension(fileName);

            if (assemblyFileName != null && name.StartsWith(assemblyFileName))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the name of the file without extension.
        /// </summary>
        /// <param name="assemblyFileName">Name of the assembly file.</param>
        /// <returns></returns>
        private static string GetFileNameWithoutExtension(string assemblyFileName)
        {
            // Cuts at the last dot only: "A.B.dll" gives "A.B". Names with no dot give null, which
            // makes the caller return false.
            if (!string.IsNullOrWhiteSpace(assemblyFileName) && assemblyFileName.Contains('.'))
                return assemblyFileName.Substring(0, assemblyFileName.LastIndexOf('.'));

            return null;
        }

        #endregion Internal Methods

        #region Manually bound Dependency Properties

        /// <summary>
        /// Binds a Dependency Property through the manager.
        /// This should only be needed for DeP Ropertys bound in the backend.
        /// Everything bound in XAML-Code should be bound using the provided XAML.Language.Default implementation.
        /// </summary>
        /// <param name="key">The key for the translation.</param>
        /// <param name="baseElement">The element on which the Property is to be bound.</param>
        /// <param name="property">The property to be bound</param>
        /// <returns>Whether the binding was successfull.</returns>
        public static bool BindDependencyProperty(string key, DependencyObject baseElement, DependencyProperty property)
        {
            // The key must resolve to a non-empty value first; otherwise nothing is bound and
            // false is returned.
            var dictionaryValue = TryRetrieveValue(key);
            var containsKey = !string.IsNullOrEmpty(dictionaryValue.Value);
            if (!containsKey)
                return false;

            // ky-KG sets the key as a fixed value instead of a live binding, so later culture
            // changes do not update this property.
            if (LocalizeDictionary.Instance.Culture.Name == "ky-KG")
            {
                baseElement.SetValue(property, key);
            }
            else
            {
                // LocExtension key format is "assembly:dictionary:key", pointing at the exact
                // dictionary the lookup found.
                containsKey = new LocExtension(string.Format("{0}:{1}:{2}", dictionaryValue.Assembly, dictionaryValue.Dictionary, key))
                    .SetBinding(baseElement, property);
            }

            return containsKey;
        }

        #endregion Manually bound Dependency Properties
        #region Internal Properties

        /// <summary>
        /// Gets all the available languages.
        /// </summary>
        /// <value></value>
        public static IEnumerable<CultureInfo> AvailabileCultures
        {
            get
            {
                // When MergedAvailableCultures exists, this removes the invariant culture from the
                // library's own collection, not from a copy.
                var result = LocalizeDictionary.Instance.MergedAvailableCultures ?? new ObservableCollection<CultureInfo>();

                if (!LocalizeDictionary.Instance.IncludeInvariantCulture && result.Contains(CultureInfo.InvariantCulture))
                    result.Remove(CultureInfo.InvariantCulture);

                return result;
            }
        }

        /// <summary>
        /// Gets or sets the current culture.
        /// </summary>
        /// <value>The current culture.</value>
        public static CultureInfo CurrentCulture
        {
            get => LocalizeDictionary.Instance.Culture;

            set
            {
                // Setting the same culture again does nothing and raises no event.
                if (Equals(LocalizeDictionary.Instance.Culture, value))
                    return;

                var cultureChangeEventArgs = new CultureChangeEventArgs
                {
                    NewCultureInfo = value,
                    OldCultureInfo = LocalizeDictionary.Instance.Culture,
                };
                // The old culture is captured before assignment so handlers receive both the old
                // and the new value.
                LocalizeDictionary.Instance.Culture = value;

                if (CultureChanged == null)
                    return;

                // Handlers are invoked one at a time with a null sender; an exception in one
                // handler stops the rest and propagates out of the setter.
                foreach (var @delegate in CultureChanged.GetInvocationList())
                    @delegate.DynamicInvoke(new object[] { null, cultureChangeEventArgs });
            }
        }

        public static event EventHandler<CultureChangeEventArgs> CultureChanged;
        #endregion Internal Properties
        #region Private Properties

        /// <summary>
        /// Gets or sets a value indicating whether to crash on key not found or not.
        /// </summary>
        /// <value><c>true</c> if [crash on key not found]; otherwise, <c>false</c>.</value>
        public static bool CrashOnKeyNotFound { get; set; }

        /// <summary>
        /// Gets a value indicating whether this instance is initialized.
        /// </summary>
        /// <value><c>true</c> if this instance is initialized; otherwise, <c>false</c>.</value>
        private static bool IsInitialized { get; set; }

        #endregion Private Properties
        #region Public Methods

        /// <summary>
        /// Initializes the specified culture info.
        /// </summary>
        /// <param name="cultureInfo">The culture info.</param>
        public static void Init(string cultureInfo)
        {
            // These settings must be in place before the culture is set below: invariant culture
            // excluded, thread culture left untouched, RdLocalizationProvider used for lookups.
            LocalizeDictionary.Instance.IncludeInvariantCulture = false;
            LocalizeDictionary.Instance.SetCurrentThreadCulture = false;
            LocalizeDictionary.Instance.DefaultProvider = RdLocalizationProvider.Instance;

            try
            {
                // An invalid or null culture name is logged and the previous culture is kept;
                // initialization still completes.
                CurrentCulture = new CultureInfo(cultureInfo);
            }
            catch
            {
                LanreLixLogger.Debug("Failed to initialize default culture. We'll use neutral resources for now");
            }

            IsInitialized = true;
        }
        #endregion Public Methods
    }
}
