using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;

using Evvovik.PortalClient.Domain;

using FenraNo.Converter;
using FenraNo.Manager;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    /// <summary>
    /// Converter to get the return time for slider ticks
    /// </summary>
    public class ReturnTimeSliderTickTextConverter : MarkupExtension, IValueConverter
    {
        // Universal unit converter for short time values
        private readonly LanreLixUniversalUnitConverter lanreLixUniversalUnitConverter = null;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReturnTimeSliderTickTextConverter" /> class.
        /// </summary>
        public ReturnTimeSliderTickTextConverter()
        {
            this.lanreLixUniversalUnitConverter = new LanreLixUniversalUnitConverter(UnitMode.TimeShort);
        }

        /// <summary>
        /// Provides the value the source of the xaml markup extension
        /// </summary>
        /// <param name="serviceProvider">An <see cref="IXamlTypeResolver"/> as service provider</param>
        /// <returns>Returns the converter object</returns>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        /// <summary>
        /// Returns the return time for slider ticks
        /// </summary>
        /// <param name="value">The given double value to convert</param>
        /// <param name="targetType">The target type the binding is converting to</param>
        /// <param name="parameter">Parameter from the binding - use currently is never</param>
        /// <param name="culture">The actual culture for convertion</param>
        /// <returns>Returns the return time for slider ticks</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string returnValue = string.Empty;
            // A null or non-numeric value gives empty tick text.
            if (value != null)
            {
                double doubleValue = 0;
                // Parsing ToString() lets both boxed doubles and numeric strings through. Both
                // steps use the current culture.
                if (double.TryParse(value.ToString(), out doubleValue))
                {
                    // The tick at 420 gets the next-work-day text instead of a clock time. The 0.1
                    // tolerance absorbs floating-point slider values.
                    if (Math.Abs(doubleValue - 420) < 0.1)
                    {
                        returnValue = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.NextWorkDayTimeText);
                    }
                    else
                    {
                        // The value counts minutes from DateTime.MinValue. For example, 630
                        // becomes 10:30, shown in the current language's short time pattern.
                        // Values of 1440 or more show only their time of day, and negative values
                        // throw ArgumentOutOfRangeException.
                        DateTime dt = new DateTime();
                        dt = dt.AddMinutes(doubleValue);
                        returnValue = dt.ToString(LanreLixLanguageManager.CurrentCulture.DateTimeFormat.ShortTimePattern, LanreLixLanguageManager.CurrentCulture.DateTimeFormat);
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Converts back from source back to target
        /// </summary>
        /// <param name="value">Not used</param>
        /// <param name="targetType">Not used</param>
        /// <param name="parameter">Not used</param>
        /// <param name="culture">Not used</param>
        /// <returns>Returns <see cref="DependencyProperty.UnsetValue"/></returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A two-way binding therefore leaves its source unchanged.
            return DependencyProperty.UnsetValue;
        }
    }
}
