/*
 * Formats a bound DateTime as localized text, either as an absolute date and time in the binding
 * culture or as a relative remaining-time phrase built from PortalClientResourceManager resource
 * strings. The converter parameter picks one of four modes by marker string. The two
 * remaining-time modes measure against DateTime.Now on each conversion, so the text changes only
 * when the binding reevaluates. The mandatory-time remaining mode passes the day, hour and minute
 * parts of the difference to getReturnTimeMandatoryDisplayString, which picks the coarsest phrase
 * that fits.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Windows;
using System.Windows.Data;
using Evvovik.PortalClient.Domain;
using System.Windows.Markup;
using FenraNo.Manager;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    class DateTimeToLocalizedDatetimeConverter : MarkupExtension, IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A missing or unset value or parameter yields an empty string instead of failing.
            // Otherwise the value must be a boxed DateTime and the parameter a string.
            if (value == null || parameter == null || value == DependencyProperty.UnsetValue || parameter == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }

            var displayValue = (DateTime)value;
            var format = (string)parameter;

            switch (format)
            {
                case "##TIMEMANDATORY##":
                    // "g" is the standard short date plus short time pattern of the culture the
                    // binding passes in; "d" below is the short date only.
                    return displayValue.ToString("g", culture.DateTimeFormat);
                case "##TIMENOTMANDATORY##":
                    return displayValue.ToString("d", culture.DateTimeFormat);
                case "##TIMEMANDATORY_REMAINING##":
                    // The difference includes the time of day, so Days, Hours and Minutes describe
                    // the full remaining span; a past target gives negative components.
                    var timeSpan = displayValue - DateTime.Now;
                    return getReturnTimeMandatoryDisplayString(timeSpan.Days, timeSpan.Hours, timeSpan.Minutes);
                case "##TIMENOTMANDATORY_REMAINING##":
                    // This compares dates only, so a target of tomorrow at 00:01 counts as one day
                    // even if fewer than 24 hours remain. More than one day formats the day count,
                    // exactly one day and zero days use their own strings, and past dates give an
                    // empty string.
                    var diffOnlyDate = displayValue.Date - DateTime.Now.Date;
                    {
                        if (diffOnlyDate.Days > 1)
                        {
                            return string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_INWEEKSPANMALLEINHEIT), diffOnlyDate.Days);
                        }
                    }
                    if (diffOnlyDate.Days == 1)
                    {
                        return string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_TIMESTAMP_INDAYS), diffOnlyDate.Days);
                    }
                    if (diffOnlyDate.Days == 0)
                    {
                        return string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_TIMESTAMP_TODAY), diffOnlyDate.Days);
                    }
                    return string.Empty;
                default:
                    return string.Empty;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Checks run from coarse to fine and the first match wins. Examples: 2 days 5 hours shows
        /// the day count 2; 0 days 3 hours 15 minutes shows 3 and 15; 0 days 1 hour 30 minutes
        /// falls through to the minute branch with 90. Negative parts match nothing and give an
        /// empty string.
        /// </summary>
        private string getReturnTimeMandatoryDisplayString(int day, int hour, int minute)
        {
            if (day >= 2)
            {
                return string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_INWEEKSPANMALLEINHEIT), day);
            }
            if (day == 1 && hour > 1)
            {
                return string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_INDAYSPANHOURS), hour);
            }
            if (day == 1 && hour == 1)
            {
                return string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_INONEHOUR));
            }
            if (day == 1 && hour < 1)
            {
                // In this branch hour is 0, so the hour count shown is 24.
                return string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_INHOURSPANHOURS), hour + (day * 24));
            }
            if (day == 0 && hour >= 4)
            {
                return string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_INHOURSPANHOURS), hour);
            }
            // From two up to four hours the minutes are added; a minute part of 0 shows only the
            // hours.
            if (day == 0 && hour >= 2)
            {
                if (minute >= 2)
                {
                    return string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_INHOURSPANMINUTESPAN), hour, minute);
                }
                if (minute == 1)
                {
                    return string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_INHOURSPANMINUTE), hour);
                }
                return string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_INHOURSPANHOURS), hour);
            }
            if (day == 0 && hour >= 0)
            {
                // Under two hours everything is expressed in minutes; for example, 0 hours 45
                // minutes gives 45, and under one minute gives an empty string.
                var returntime = minute + (hour * 60);
                if (returntime >= 2)
                {
                    return string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_INMINUTESPANMINUTES), returntime);
                }
                if (returntime == 1)
                {
                    return string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_INONEMINUTE));
                }
                return string.Empty;
            }
            return string.Empty;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }
    }
}
