using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;

using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    /// <summary>
    /// Converter to convert from <see cref="PortalClientType"/> to the specific given <see cref="ImageSource"/>
    /// </summary>
    public class ProductSpecificResourceSelectorConverter : MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// Provides the value the source of the xaml markup extension
        /// </summary>
        /// <param name="serviceProvider">An <see cref="IXamlTypeResolver"/> as service provider</param>
        /// <returns>Returns the converter object</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning the instance itself lets the converter be written inline in XAML as a
            // markup extension, with no resource declaration needed.
            return this;
        }

        /// <summary>
        /// Converts a given <see cref="PortalClientType"/> to the property specific <see cref="ImageSource"/>
        /// </summary>
        /// <param name="values">Given values as parameter (Param1 = product <see cref="ImageSource"/>, Param2 = connect <see cref="ImageSource"/>, Param3 = <see cref="PortalClientType"/>)</param>
        /// <param name="targetType">The target type binding is trying to convert to</param>
        /// <param name="parameter">The parameter used together with the <see cref="System.Windows.Data.IValueConverter"/></param>
        /// <param name="culture">The culture to use in the converter</param>
        /// <returns>Returns the specific <see cref="ImageSource"/></returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // UnsetValue tells the binding that no value was produced, so the target falls back to
            // its FallbackValue or default.
            var returnValue = DependencyProperty.UnsetValue;

            // The binding must supply exactly three values in this order: product image, connect
            // image, client type. Any other count yields no image.
            if (values.Length != 3)
            {
                return DependencyProperty.UnsetValue;
            }
            
            // The client type binding may not have resolved yet. Until it has, the result stays
            // unset.
            if (values[2] != DependencyProperty.UnsetValue)
            {
                ImageSource productImage = values[0] as ImageSource;
                ImageSource connectImage = values[1] as ImageSource;
                PortalClientType clientType = (PortalClientType)values[2];
                // Both images must be present. If either is missing, nothing is chosen, even for a
                // known client type.
                if (productImage != null && connectImage != null)
                {
                    // Connect editions get the connect image, while CadCreator and Ordermanager
                    // get the product image. Any other type leaves the result unset.
                    switch (clientType)
                    {
                        case PortalClientType.EvvovikConnect:
                        case PortalClientType.EvvovikConnectCenter:
                            returnValue = connectImage;
                            break;
                        case PortalClientType.CadCreator:
                        case PortalClientType.Ordermanager:
                            returnValue = productImage;
                            break;
                        default:
                            break;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Converts back from source back to target
        /// </summary>
        /// <param name="value">Not used</param>
        /// <param name="targetTypes">Not used</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">Not used</param>
        /// <returns>Throws new <see cref="NotImplementedException"/></returns>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
