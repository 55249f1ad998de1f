/*
 * Produces the tooth image for a bound restoration. It resolves a RestorationElement and passes it
 * to ToothHelper.GetToothImage, together with a black-variant flag taken from the converter
 * parameter. Any exception along the way is caught and replaced by an empty BitmapImage instead of
 * breaking the binding.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Markup;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Converter
{

    /// <summary>This class converts a <see cref="Restoration"/> object to a a <see cref="ToothHelper.GetToothImage"/></summary>
    public class RestorationToToothImageConverter : MarkupExtension, IValueConverter
    {
        #region Implementation of IValueConverter

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                //returns the first RestorationElement
                var restoration = value as Restoration;
                RestorationElement restorationElement;
                if (restoration != null)
                {
                    // A Restoration contributes only its first element. An empty element list
                    // makes First throw, and that exception lands in the catch below.
                    restorationElement = restoration.RestorationElements.First();
                }
                else
                {
                    //it is possible that only a RestorationElement was passed, not a Restoration containing the into to the RestorationElement.
                    restorationElement = value as RestorationElement;
                }

                var blackRestoration = parameter as string;
                bool isBlackRestoration;
                // TryParse accepts "true" in any casing; a missing or unparsable parameter leaves
                // the flag false.
                bool.TryParse(blackRestoration, out isBlackRestoration);

                return ToothHelper.GetToothImage(restorationElement, isBlackRestoration);
            }
            catch
            {
                // A BitmapImage with no source set is returned for every failure.
                return new System.Windows.Media.Imaging.BitmapImage();
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return DependencyProperty.UnsetValue;
        }

        #endregion

        #region Implementation of MarkupExtension

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return this;
        }

        #endregion
    }
}
