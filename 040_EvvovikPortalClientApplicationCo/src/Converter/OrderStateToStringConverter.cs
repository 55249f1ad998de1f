/*
 * Translates an OrderState into localized display text from PortalClientResourceManager resources,
 * with Allow, Confirmed and Sent mapped to their own strings. ConvertBack returns UnsetValue, so
 * nothing is written back.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    class OrderStateToStringConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value must be a boxed OrderState; a null value or another type throws on
            // unboxing.
            var orderState = (OrderState)value;

            var returnValue = string.Empty;

            switch (orderState)
            {
                case OrderState.Allow:
                    returnValue = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_ALLOW);
                    break;
                case OrderState.Confirmed:
                    returnValue = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_CONFIRMED);
                    break;
                case OrderState.Sent:
                    returnValue = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_SENT);
                    break;
                default:
                    // Every other state shows the unknown text instead of an empty string.
                    returnValue = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_UNKNOWN);
                    break;
            }
            return returnValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
