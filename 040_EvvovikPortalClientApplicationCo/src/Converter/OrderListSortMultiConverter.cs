/*
 * Shows a column's sort direction in an order list header. A multi-binding supplies the current
 * sort column and direction, and each instance reports the direction only when its own column is
 * the sorted one.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    class OrderListSortMultiConverter : MarkupExtension, IMultiValueConverter
    {
        /// <summary>
        /// OwnerColumn is set per usage in XAML. Because ProvideValue returns this, each markup
        /// usage has its own instance and its own owner column.
        /// </summary>
        public OrderListColumn OwnerColumn { get; set; }
        #region Implementation of MarkupExtension

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion

        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything other than exactly two set values yields UnsetValue, so the binding falls
            // back.
            if (values.Length == 2 && values[0] != DependencyProperty.UnsetValue && values[1] != DependencyProperty.UnsetValue)
            {
                var sortColumn = (OrderListColumn)values[0];
                var sortDirection = (ListSortDirection)values[1];

                if (sortColumn != OwnerColumn)
                {
                    // Null is returned for every column except the sorted one.
                    return null;
                }
                
                return sortDirection;
            }
            return DependencyProperty.UnsetValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
