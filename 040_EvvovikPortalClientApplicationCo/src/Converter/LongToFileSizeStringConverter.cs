/*
 * Formats a byte count as a size text in the largest unit it exceeds, from GB down to Bytes.
 * Conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    class LongToFileSizeStringConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
          var strSize = "0 Bytes";
          var suffixSizeOptions = new[] { "GB", "MB", "KB", "Bytes" };
          // The divisor starts at 1024 to the power 3 for GB. It is divided by 1024 after each
          // unit that does not fit, reaching 1 for Bytes.
          var fileSizeOption = (long)Math.Pow(1024, (suffixSizeOptions.Length - 1));
          var longValue = (long)value;
          foreach (var currentSuffixOption in suffixSizeOptions)
          {
            if (longValue > fileSizeOption)
            {
              // Math.Round removes the fraction before formatting. For example, 5,000,000 bytes
              // exceed 1,048,576, divide to about 4.77 and display as "5 MB".
              strSize = string.Format("{0:##.##} {1}",
                                              Math.Round(decimal.Divide(longValue,
                                                                             fileSizeOption)),
                                              currentSuffixOption);
              break;
            }
            fileSizeOption /= 1024;
          }
          return strSize;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
