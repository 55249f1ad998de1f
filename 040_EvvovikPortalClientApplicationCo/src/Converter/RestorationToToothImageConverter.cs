using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;

using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    /// <summary>
    /// Converter to convert from <see cref="Restoration"/> to <see cref="BitmapImage"/>
    /// </summary>
    public class RestorationToToothImageConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Converts a given <see cref="Restoration"/> to a <see cref="BitmapImage"/>.
        /// The Image depends on the restoration type and tooth.
        /// </summary>
        /// <param name="value">The given <see cref="Restoration"/> or <see cref="RestorationElement"/> object</param>
        /// <param name="targetType">The target type binding is trying to convert to</param>
        /// <param name="parameter">The parameter used together with the <see cref="System.Windows.Data.IValueConverter"/></param>
        /// <param name="culture">The culture to use in the converter</param>
        /// <returns>Returns the tooth image</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Any exception, including First() on an empty RestorationElements list, yields an
            // empty BitmapImage, so the binding never fails.
            try
            {
                RestorationElement restorationElement;

                Restoration restoration = value as Restoration;
                if (restoration != null)
                {
                    // For a whole restoration, only its first element decides the tooth image.
                    restorationElement = restoration.RestorationElements.First();
                }
                else
                {
                    // Any other value type leaves the element null, and that null is passed on to
                    // ToothHelper.
                    restorationElement = value as RestorationElement;
                }

                // The parameter is read as "true" or "false". A missing or unparsable parameter
                // counts as false.
                string restorationListViewCaller = parameter as string;

                bool boolVal = false;
                bool.TryParse(restorationListViewCaller, out boolVal);

                return ToothHelper.GetToothImage(restorationElement, boolVal);
            }
            catch
            {
                return new BitmapImage();
            }
        }

        /// <summary>
        /// Converts back from source back to target
        /// </summary>
        /// <param name="value">Not used</param>
        /// <param name="targetType">Not used</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">Not used</param>
        /// <returns>Returns <see cref="DependencyProperty.UnsetValue"/></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A two-way binding therefore leaves its source unchanged.
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Provides the value the source of the xaml markup extension
        /// </summary>
        /// <param name="serviceProvider">An <see cref="IXamlTypeResolver"/> as service provider</param>
        /// <returns>Returns the converter object</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
