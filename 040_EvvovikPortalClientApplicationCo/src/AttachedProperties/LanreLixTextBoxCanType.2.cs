/*
 * Attached property that enables or disables a LanreLixTextBox from a bound flag and moves focus
 * into the box when it becomes enabled.
 */
using System.Windows;
using FenraNo.CustomControls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.AttachedProperties
{
    public class LanreLixTextBoxCanType
    {
        /// <summary>
        /// Defaults to true, and the callback fires only on a change, so the control is untouched
        /// until a value other than the default is set.
        /// </summary>
        public static readonly DependencyProperty CanTypeProperty =
            DependencyProperty.RegisterAttached(
                "CanType",
                typeof(bool),
                typeof(LanreLixTextBoxCanType),
                new PropertyMetadata(true, onCanTypeChanged));

        public static object GetCanType(DependencyObject target)
        {
            return target.GetValue(CanTypeProperty);
        }

        public static void SetCanType(DependencyObject target, object value)
        {
            target.SetValue(CanTypeProperty, value);
        }

        private static void onCanTypeChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            // Values that are not bool are ignored.
            if (sender is LanreLixTextBox lanrelixControl && e.NewValue is bool)
            {
                if ((bool)e.NewValue)
                {
                    lanrelixControl.IsEnabled = true;
                    // Focus is set after enabling because a disabled element cannot take focus.
                    lanrelixControl.Focus();
                }
                else
                {
                    lanrelixControl.IsEnabled = false;
                }
            }
        }
    }
}
