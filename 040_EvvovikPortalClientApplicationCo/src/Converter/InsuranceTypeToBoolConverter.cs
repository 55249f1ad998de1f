/*
 * Binds an insurance-type code string to two toggle buttons, with the converter parameter naming
 * the button. "GKV" belongs to the statutory button and "PKV" to the private one.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using Evvovik.PortalClient.Domain;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    public class InsuranceTypeToBoolConverter : IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var currentInsuranceButtonName = (string)parameter;
            // Unknown button names and null or other codes yield false here, whereas ConvertBack
            // throws for an unknown name.
            var insuranceType = (string)value;
            switch (currentInsuranceButtonName)
            {
                case "ToggleButtonStatutoryInsurance":
                    return insuranceType == "GKV";
                case "ToggleButtonPrivateInsurance":
                    return insuranceType == "PKV";
                default:
                    return false;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bool from the button is not read; each write-back stores the code of the named
            // button.
            var currentInsuranceButtonName = (string)parameter;
            switch (currentInsuranceButtonName)
            {
                case "ToggleButtonStatutoryInsurance":
                    return "GKV";
                case "ToggleButtonPrivateInsurance":
                    return "PKV";
                default:
                    throw new Exception(string.Format("Unknown currentInsuranceButtonName: {0}", currentInsuranceButtonName));
            }
        }

        #endregion
    }
}
