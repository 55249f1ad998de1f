using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FenraNo.Converter
{
    /// <summary>Kinds of values that LanreLixUniversalUnitConverter shows.</summary>
    public enum UnitMode
    {
        /// <summary>A length in millimetres.</summary>
        Length,

        /// <summary>A time of day given in minutes since midnight, shown in the culture's short time pattern.</summary>
        TimeShort
    }

    /// <summary>
    /// Shows a number in the unit of its mode, in the culture of the binding.
    /// </summary>
    public class LanreLixUniversalUnitConverter : IValueConverter
    {
        public LanreLixUniversalUnitConverter(UnitMode mode)
        {
            Mode = mode;
        }

        public UnitMode Mode { get; }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            culture = culture ?? CultureInfo.CurrentCulture;
            if (value == null || !double.TryParse(System.Convert.ToString(value, culture), NumberStyles.Float, culture, out var number))
                return string.Empty;

            switch (Mode)
            {
                case UnitMode.TimeShort:
                    return DateTime.MinValue.AddMinutes(number).ToString(culture.DateTimeFormat.ShortTimePattern, culture);
                default:
                    return number.ToString("0.##", culture) + " mm";
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }
    }
}
