/*
 * Maps a bool to Visibility for WPF bindings, and the converter parameter chooses a normal or an
 * inverted mapping. ProvideValue returns the instance itself, so the converter can be used inline
 * as a markup extension.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Evvovik.PortalClient.Domain;
using System.Windows.Markup;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    class CustomBoolToVisibilityConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter must be a non-null string. "true" in any casing inverts the mapping so
            // that true becomes Collapsed; any other text keeps true as Visible.
            if (((string)parameter).ToLower() == "true")
            {
                if ((bool)value)
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
            if ((bool) value)
            {
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
