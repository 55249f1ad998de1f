using System;
using System.Windows;
using System.Windows.Data;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    /// <summary>
    /// Calculates the height of the textbox by the amount of the rows entered
    /// </summary>
    internal class TextBoxRowCountHeightConverter : IValueConverter
    {
        /// <summary>
        /// Converted the rows to the height of the textbox
        /// </summary>
        /// <param name="value">The given value for rows</param>
        /// <param name="targetType">The target type the binding is converting to</param>
        /// <param name="parameter">Parameter from the binding containing the line height</param>
        /// <param name="culture">The actual culture for convertion</param>
        /// <returns>Returns the height of the textbox</returns>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both the row count and the line height must arrive as strings. Other types, such as
            // a boxed int, count as absent.
            string rows = value as string;
            string lineHeight = parameter as string;
            double returnValue = 0;
            int height = 0;

            if (string.IsNullOrWhiteSpace(rows) == false && string.IsNullOrWhiteSpace(lineHeight) == false)
            {
                // Non-numeric text makes Convert.ToInt32 throw FormatException, and nothing here
                // catches it.
                int rowValue = System.Convert.ToInt32(rows);
                height = System.Convert.ToInt32(lineHeight);

                // Zero or negative rows count as a single line.
                if (rowValue <= 0)
                {
                    returnValue = height;
                }
                else
                {
                    returnValue = height * rowValue;
                }
            }

            // A fixed 28 is added, and the result never drops below 28 plus one line. For example,
            // rows "3" with line height "16" gives 3 * 16 + 28 = 76. Missing inputs give 28.
            returnValue = returnValue + 28;
            return returnValue > 28 + height ? returnValue : 28 + height;
        }

        /// <summary>
        /// Not implemented, returns <see cref="DependencyProperty.UnsetValue"/>
        /// </summary>
        /// <param name="value">Not used</param>
        /// <param name="targetType">Not used</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">Not used</param>
        /// <returns>Returns <see cref="DependencyProperty.UnsetValue"/></returns>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
