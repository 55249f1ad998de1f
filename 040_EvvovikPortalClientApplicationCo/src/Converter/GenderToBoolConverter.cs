/*
 * Binds a single gender character to a pair of toggle buttons, with the converter parameter naming
 * the button that the binding belongs to.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    public class GenderToBoolConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var currentGenderButtonName = (string)parameter;
            // The value must be a boxed char. 'F' checks the female button and 'M' checks the male
            // one, and any other button name throws.
            var gender = (char)value;
            switch (currentGenderButtonName)
            {
                case "ToggleButtonFemale":
                    return gender == 'F';
                case "ToggleButtonMale":
                    return gender == 'M';
                default:
                    throw new Exception("Unknown currentGenderButtonName: " + currentGenderButtonName);
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The toggle's new state is ignored: any write-back from a button stores that button's
            // letter, so unchecking the female button still writes 'F'.
            var currentGenderButtonName = (string)parameter;
            switch (currentGenderButtonName)
            {
                case "ToggleButtonFemale":
                    return 'F';
                case "ToggleButtonMale":
                    return 'M';
                default:
                    throw new Exception("Unknown currentGenderButtonName: " + currentGenderButtonName);
            }
        }

        #endregion
    }
}
