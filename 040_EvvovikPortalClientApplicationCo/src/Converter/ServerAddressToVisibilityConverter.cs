using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    /// <summary>
    /// Converter to convert a server address to a <see cref="Visibility"/> state
    /// </summary>
    internal class ServerAddressToVisibilityConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Provides the value the source of the xaml markup extension
        /// </summary>
        /// <param name="serviceProvider">An <see cref=" IXamlTypeResolver"/>  object</param>
        /// <returns>Returns the converter object</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        /// <summary>
        ///  Convertion function to convert from <see cref="string"/>  object to <see cref="Visibility"/>  state
        /// </summary>
        /// <param name="value">The given <see cref="string"/>  object to convert</param>
        /// <param name="targetType">The target type the binding is converting to</param>
        /// <param name="parameter">Parameter from the binding - use currently is never</param>
        /// <param name="culture">The actual culture for convertion</param>
        /// <returns>Returns the <see cref="Visibility"/>  state</returns>

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null or non-string value collapses the element.
            Visibility returnValue = Visibility.Collapsed;
            if (value is string)
            {
                string test = value as string;
                // This is a case-insensitive substring test, so any address containing the host
                // text hides the element and all others show it. Keep the host text in step with
                // ServerAddressToLoginHeightConverter.
                returnValue = test.ToLower().Contains("cloud-service.example") == true ? Visibility.Collapsed : Visibility.Visible;
            }
            return returnValue;
        }

        /// <summary>
        /// Not used, throws new <see cref="NotImplementedException"/>
        /// </summary>
        /// <param name="value">Not used</param>
        /// <param name="targetType">Not used</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">Not used</param>
        /// <returns>Throws new <see cref="NotImplementedException"/></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
