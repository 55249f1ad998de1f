/*
 * Turns a chat view value into a button caption for WPF bindings, looking up the translation named
 * by the converter parameter and returning an empty string in every other case; it works only one
 * way, from source to target.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Evvovik.PortalClient.Domain.Model.Enum;
using FenraNo.Manager;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    internal class ChatToggleButtonTextConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Returning the instance lets XAML use the converter inline as a markup extension, with no
        /// resource declaration.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string returnString = "";
            ChatViews temp;
            // Parsing the ToString form case-insensitively accepts both enum values and matching
            // strings; null or unparsable input yields the empty caption.
            if (value != null && Enum.TryParse(value.ToString(), true, out temp))
            {
                string textID = parameter as string;
                if (textID != null)
                {
                    string translationString = LanreLixLanguageManager.TranslateString(textID, "");
                    // Any view but Settings (the chat set-up) gives an empty caption, even when a translation
                    // exists.
                    if (translationString != null && temp == ChatViews.Settings)
                    {
                        returnString = translationString;
                    }
                }
            }
            return returnString;
        }

        public object ConvertBack(object value, Type targetTypes, object parameter, CultureInfo culture)
        {
            // UnsetValue tells the binding that no value is produced, so target-to-source updates
            // leave the source unchanged.
            return DependencyProperty.UnsetValue;
        }
    }
}
