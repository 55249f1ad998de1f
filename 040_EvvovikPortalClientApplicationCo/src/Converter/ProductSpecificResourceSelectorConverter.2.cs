/*
 * Picks a lab image or a doctor image depending on the portal client type, so that one XAML
 * multi-binding can show product-specific artwork. The values arrive in the order lab image,
 * doctor image, portal type. UnsetValue is returned whenever no image can be chosen, and
 * conversion back throws.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{
    public class ProductSpecificResourceSelectorConverter : MarkupExtension, IMultiValueConverter
    {
        #region Implementation of MarkupExtension

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var returnValue = (object)DependencyProperty.UnsetValue;
            //Values needs to contain three values: lab image, doctor image, portal client type.
            if (values.Length != 3)
            {
                returnValue = DependencyProperty.UnsetValue;
            }
            else if (values[2] != DependencyProperty.UnsetValue)
            {
                var inLabValue = values[0] as ImageSource;
                var inDoctorValue = values[1] as ImageSource;
                // Once it is set, the third value must be a PortalClientType. The first two values
                // are read as ImageSource and become null if they are of another type.
                var portalType = (PortalClientType)values[2];

                // Both images must be present even though only one is returned. ProofBox and
                // ProofDoctor take the doctor image, ProofLab and ProofLabUserLocalization take
                // the lab image, and other types keep UnsetValue.
                if (inLabValue != null && inDoctorValue != null)
                {
                    switch (portalType)
                    {
                        case PortalClientType.ProofBox:
                        case PortalClientType.ProofDoctor:
                            returnValue = inDoctorValue;
                            break;
                        case PortalClientType.ProofLab:
                        case PortalClientType.ProofLabUserLocalization:
                            returnValue = inLabValue;
                            break;
                        default:
                            break;
                    }
                }
            }

            return returnValue;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
        #endregion
    }
}
