/*
 * Builds a label from the translated converter parameter, two spaces, and the bound value in
 * parentheses. Conversion is one way only.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenraNo.Manager;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    public class MultiBindingConverter : IValueConverter 
    {
        private const string ReturnFormat = "{0}  ({1})";
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var labelText = LanreLixLanguageManager.TranslateString(parameter as string, "");
            // If the translation is "Files" and the value is 3, the result is "Files  (3)".
            return string.Format(ReturnFormat, labelText, value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
