using System;
using System.Globalization;
using System.Windows.Data;

namespace Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates.Debug
{
    /// <summary>
    /// this converter provides just a breakpoint site and returns value
    /// </summary>
    internal class DebugConverter : IValueConverter
    {
        #region Methods

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Attach this converter to a binding to stop in the debugger each time the source
            // value reaches the target; with no debugger attached, Debugger.Break may ask to
            // launch one.
            System.Diagnostics.Debugger.Break();
            // The value passes through unchanged, so the binding acts as if no converter were set.
            return value;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Same stop for target-to-source updates on two-way bindings.
            System.Diagnostics.Debugger.Break();
            return value;
        }
        #endregion Methods
    }
}
