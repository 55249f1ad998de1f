// Stand-in for WPFLocalizeExtension's LocExtension (WPFLocalizeExtension.Extensions): a markup extension
// for a key "assembly:dictionary:key" whose value follows LocalizeDictionary's culture.
using System;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Threading;
using WPFLocalizeExtension.Engine;

namespace WPFLocalizeExtension.Extensions
{
    public class LocExtension : MarkupExtension
    {
        private WeakReference targetObject;
        private DependencyProperty targetProperty;

        public LocExtension()
        {
        }

        public LocExtension(string key)
        {
            Key = key;
        }

        /// <summary>The key, as "assembly:dictionary:key", "dictionary:key" or "key".</summary>
        public string Key { get; set; }

        /// <summary>The value of the key in the current culture, from the default provider.</summary>
        public object GetValue()
        {
            var dictionary = LocalizeDictionary.Instance;
            return dictionary.DefaultProvider?.GetLocalizedObject(Key, targetObject?.Target as DependencyObject, dictionary.Culture);
        }

        /// <summary>
        /// Sets the localized value on the property of the target and sets it again on each change of culture.
        /// Returns false if the key has no value.
        /// </summary>
        public bool SetBinding(DependencyObject targetObject, DependencyProperty targetProperty)
        {
            if (targetObject == null || targetProperty == null)
                return false;

            this.targetObject = new WeakReference(targetObject);
            this.targetProperty = targetProperty;
            if (!Apply())
                return false;

            LocalizeDictionary.Instance.CultureChanged += OnCultureChanged;
            return true;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            if (serviceProvider?.GetService(typeof(IProvideValueTarget)) is IProvideValueTarget target &&
                target.TargetObject is DependencyObject dependencyObject &&
                target.TargetProperty is DependencyProperty dependencyProperty)
            {
                SetBinding(dependencyObject, dependencyProperty);
            }
            return GetValue();
        }

        private bool Apply()
        {
            var target = targetObject?.Target as DependencyObject;
            if (target == null)
                return false;

            var value = GetValue();
            if (value == null)
                return false;

            if (target.CheckAccess())
                target.SetValue(targetProperty, value);
            else
                target.Dispatcher.Invoke(DispatcherPriority.Send, new Action(() => target.SetValue(targetProperty, value)));
            return true;
        }

        private void OnCultureChanged(object sender, EventArgs e)
        {
            // A target that is gone unhooks the extension, so it does not stay alive through the event.
            if (!(targetObject?.Target is DependencyObject))
            {
                LocalizeDictionary.Instance.CultureChanged -= OnCultureChanged;
                return;
            }
            Apply();
        }
    }
}
