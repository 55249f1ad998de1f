/*
 * Turns a number of seconds into a localized remaining-time text made of days, hours, minutes and
 * seconds, each followed by its resource-string unit. Conversion is one way, and ConvertBack
 * throws.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Evvovik.PortalClient.Domain;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    class DoubleSecToRemainStringConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var remainString = string.Empty;
            // The value must be a boxed double; a zero or negative duration produces an empty
            // string.
            var remainTime = TimeSpan.FromSeconds((double)value);

            if (remainTime.TotalSeconds > 0)
            {
                if (remainTime.Days > 0)
                {
                    remainString += remainTime.Days + " " + PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_DAYS) + " ";
                }
                if (remainTime.Hours > 0)
                {
                    remainString += remainTime.Hours + " " + PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_HOURS) + " ";
                }
                if (remainTime.Minutes > 0)
                {
                    remainString += remainTime.Minutes + " " + PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_MINUTES) + " ";
                }
                // Larger units appear only when they are nonzero, but seconds are always appended.
                // For example, 3725 gives 1 hour, 2 minutes and 5 seconds, and 120 gives 2 minutes
                // followed by 0 seconds.
                remainString += remainTime.Seconds + " " +
                                PortalClientResourceManager.Instance.GetResourceString(
                                    PortalClientResourceManager.SiEStringResource.SR_SECONDS);
            }
            return remainString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
