/*
 * Attached bool that enables or disables a LanreLixTextBox and gives it focus when it is enabled.
 * The default is true, so the callback fires only on a real change. For example, it fires on the
 * first set to false; it fires again on a later set back to true, but not on an initial set to
 * true.
 */
using FenraNo.CustomControls;
using System.Windows;

namespace Evvovik.PortalClient.ApplicationControlLibrary.AttachedProperties
{
    public class LanreLixTextBoxCanType
    {
        public static readonly DependencyProperty CanTypeProperty = DependencyProperty.RegisterAttached(
                                                                                        "CanType",
                                                                                        typeof(bool),
                                                                                        typeof(LanreLixTextBoxCanType),
                                                                                        new PropertyMetadata(true, onCanTypeChanged));

        /// <summary>
        /// The value comes back as a boxed bool, even though the accessors are typed object.
        /// </summary>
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
            // Senders other than LanreLixTextBox are ignored.
            if (sender is LanreLixTextBox lanreLixTextBox && e.NewValue is bool)
            {
                if ((bool)e.NewValue)
                {
                    lanreLixTextBox.IsEnabled = true;
                    // Focus is requested after IsEnabled is set, because a disabled element cannot
                    // take focus.
                    lanreLixTextBox.Focus();
                }
                else
                {
                    lanreLixTextBox.IsEnabled = false;
                }
            }
        }
    }
}
