using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

using FenraNo;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    /// <summary>
    /// Converter to get the login height depending on the server address
    /// </summary>
    public class ServerAddressToLoginHeightConverter : MarkupExtension, IValueConverter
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
        ///  Convertion function to convert from <see cref="string"/>  object to the login height
        /// </summary>
        /// <param name="value">The given <see cref="string"/>  object to convert</param>
        /// <param name="targetType">The target type the binding is converting to</param>
        /// <param name="parameter">Parameter from the binding selecting the height variant</param>
        /// <param name="culture">The actual culture for convertion</param>
        /// <returns>Returns the <see cref="double"/> value for the login height</returns>

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not a string, including null, gives a height of 0.
            double returnValue = 0;
            // This is the base height used when the parameter is missing or matches no known
            // variant.
            double minHeight = 426;

            string param = parameter as string;
            if (string.IsNullOrEmpty(param) == false)
            {
                // Parameter names are matched case-insensitively.
                param = param.ToLower();

                switch (param)
                {
                    // The main minimum and maximum share the same height. For chat, the maximum
                    // differs from the minimum only outside Metro style.
                    case "minheightmain":
                    case "maxheightmain":
                        minHeight = LanreLixThemeSettings.CurrentControlStyle == EControlStyle.MetroStyle ? 287 : 380;
                        break;
                    case "minheightchat":
                        minHeight = LanreLixThemeSettings.CurrentControlStyle == EControlStyle.MetroStyle ? 345 : 426;
                        break;
                    case "maxheightchat":
                        minHeight = LanreLixThemeSettings.CurrentControlStyle == EControlStyle.MetroStyle ? 345 : 856;
                        break;
                }
            }

            if (value is string)
            {
                string test = value as string;
                // An address containing the cloud-service host text keeps the base height, and any
                // other address gets 44 more. For example, Metro main goes from 287 to 331. This
                // uses the same host test as ServerAddressToVisibilityConverter, so keep the two
                // in step.
                returnValue = test.ToLower().Contains("cloud-service.example") == true ? minHeight : minHeight + 44;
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
