using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

using FenraNo;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    /// <summary>
    /// Converter to get the foreground color for the server address depending on the theme
    /// </summary>
    internal class ServerAddressToForegroudColorConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// The theme is read once, when this instance is created, so a later theme switch does not
        /// change its brush. Metro style gets gray and every other style gets white.
        /// </summary>
        private Brush color = LanreLixThemeSettings.CurrentControlStyle == EControlStyle.MetroStyle ? Brushes.Gray : Brushes.White;

        /// <summary>
        /// Provides the value the source of the xaml markup extension
        /// </summary>
        /// <param name="serviceProvider">An <see cref=" IXamlTypeResolver"/>  object</param>
        /// <returns>Returns the converter object</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning the instance itself lets the converter be used inline in XAML as a markup
            // extension.
            return this;
        }

        /// <summary>
        ///  Convertion function to convert from <see cref="string"/>  object to <see cref="Brush"/>
        /// </summary>
        /// <param name="value">The given <see cref="string"/>  object to convert</param>
        /// <param name="targetType">The target type the binding is converting to</param>
        /// <param name="parameter">Parameter from the binding - use currently is never</param>
        /// <param name="culture">The actual culture for convertion</param>
        /// <returns>Returns the foreground <see cref="Brush"/></returns>

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The address itself is ignored, so every value gets the same brush.
            Brush returnValue = this.color;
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
