/*
 * Turns a return-time slider tick value, a number of minutes, into a label. The tick at 420 shows
 * the localized infinity text, and every other tick shows a time of day in the short time pattern
 * of LanreLixLanguageManager.CurrentCulture. The culture passed by the binding is not used, so
 * labels follow the application language setting. Conversion back returns UnsetValue.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using FenraNo.Converter;
using FenraNo.Manager;
using Evvovik.PortalClient.Domain;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    /// <summary>This Class converts a number folowing the SR_STRING_ORDER_ORDERVIEW_DATETIME_RETURNTIME_COMBOBOX_MINUTES to a minute scale string</summary>
    public class ReturnTimeSliderTickTextConverter : MarkupExtension, IValueConverter
    {
        #region private MemberAttributes

        private readonly LanreLixUniversalUnitConverter lanreLixUniversalUnitConverter;

        #endregion

        #region Konstruktion/Initialisierung/Beenden

        /// <summary>Initializes a new instance of the <see cref="ReturnTimeSliderTickTextConverter"/> class. </summary>
        public ReturnTimeSliderTickTextConverter()
        {
            lanreLixUniversalUnitConverter = new LanreLixUniversalUnitConverter(UnitMode.Length);
        }

        #endregion
        
        #region Implementation of MarkupExtension

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion

        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string returnString = string.Empty;
            if (value != null)
            {
                double inputValue = 0;
                // The value is parsed from its text, so both numbers and numeric strings work; a
                // null or unparsable value gives an empty label.
                if (double.TryParse(value.ToString(), out inputValue))
                {
                    // The tolerance of 0.1 lets doubles near 420 match as well; for example,
                    // 419.95 also shows infinity.
                    if (Math.Abs(inputValue - 420.0d) < 0.1) // when equal to 420 the label shows the infinity string
                    {
                        returnString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SR_INFINITY);
                    }
                    else // else convert the time (-> minutes) to a readable string
                    {
                        // Minutes are added to midnight of DateTime's default date, so only the
                        // time of day appears. For example, 90 shows 01:30 in a 24-hour culture
                        // and 1500 wraps to 01:00. A negative value throws because it would go
                        // before the earliest DateTime.
                        var time = default(DateTime);
                        time = time.AddMinutes(inputValue);
                        returnString =
                            time.ToString(LanreLixLanguageManager.CurrentCulture.DateTimeFormat.ShortTimePattern,
                                          LanreLixLanguageManager.CurrentCulture.DateTimeFormat);
                    }
                }
            }

            return returnString;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
