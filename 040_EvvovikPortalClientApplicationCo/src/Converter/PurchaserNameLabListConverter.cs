using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Markup;

using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    /// <summary>
    /// Converter to get the purchaers name of the lab list
    /// </summary>
    internal class PurchaserNameLabListConverter : MarkupExtension, IValueConverter
    {
        /// <summary>
        /// Provides the value the source of the xaml markup extension
        /// </summary>
        /// <param name="serviceProvider">An <see cref="IXamlTypeResolver"/> object</param>
        /// <returns>Returns the converter object</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returning the instance itself lets the converter be used inline in XAML as a markup
            // extension.
            return this;
        }

        /// <summary>
        /// Convertion function to convert from <see cref="Order"/> object to string
        /// </summary>
        /// <param name="value">The given <see cref="Order"/> object to convert</param>
        /// <param name="targetType">The target type the binding is converting to</param>
        /// <param name="parameter">Parameter from the binding - use currently is never</param>
        /// <param name="culture">The actual culture for convertion</param>
        /// <returns>Returns the purchaser name as string</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything that is not an Order, including null, yields an empty string rather than an
            // exception.
            string returnValue = string.Empty;
            Order order = value as Order;

            if (order != null)
            {
                // An order that carries an OriginalOrderUid shows the stored OriginalPurchaser
                // text instead of the current purchaser's name.
                returnValue = order.OriginalOrderUid.HasValue == true ? order.OriginalPurchaser : order.Purchaser.Name;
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
