/*
 * Produces the purchaser name shown in the lab's order list for a bound Order, and returns an
 * empty string for anything that is not an Order. Conversion is one way only.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    class PurchaserNameLabListConverter : MarkupExtension, IValueConverter
    {
        #region Implementation of MarkupExtension

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var purchaserName = string.Empty;
            var order = value as Order;
            if (order != null)
            {
                // Orders with an original order uid show the stored original purchaser text. Other
                // orders show their Purchaser's name, so Purchaser must then be non-null.
                purchaserName = order.OriginalOrderUid != null ? order.OriginalPurchaser : order.Purchaser.Name;
            }
            return purchaserName;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
