/*
 * Decides whether the upload button of an order list row is visible by examining the bound order,
 * and defaults to Collapsed.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    /// <summary>
    /// Converter is responsible for returning the visibility of the order list upload button
    /// </summary>
    public class OrderStateToUploadVisibilityConverter : MarkupExtension, IValueConverter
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
            Visibility returnVisibility = Visibility.Collapsed;
            // The exact type check keeps Collapsed for null, for any other type and for subclasses
            // of Order.
            if (value != null && value.GetType() == typeof(Order))
            {
                var order = (Order) value;
                // Only orders without an original order uid qualify. Such an order must be either
                // New, or Ordered with upload state ItemWillDownload and dental case upload info
                // present. Short-circuit evaluation means OrderUploadInfo is read only for Ordered
                // orders, and it must then be non-null.
                if (order.OriginalOrderUid == null && 
                    (order.State == OrderState.New || 
                    (order.State == OrderState.Ordered && order.OrderUploadInfo.UploadState == FileState.ItemWillDownload && order.OrderUploadInfo.DentalCaseFileUploadInfo != null)))
                {
                    returnVisibility = Visibility.Visible;
                }
            }
            return returnVisibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
