/*
 * Attached property that closes a Window once the bound value becomes the boolean true, which lets
 * a binding end a modal dialog.
 */
using System.Windows;

namespace Evvovik.PortalClient.ApplicationControlLibrary.AttachedProperties
{
    public class ModalWindowInputFinished
    {
        public static readonly DependencyProperty ModalInputFinishedProperty =
            DependencyProperty.RegisterAttached(
                "ModalInputFinished",
                typeof(object),
                typeof(ModalWindowInputFinished),
                new PropertyMetadata(null, onModalInputFinishedChanged));

        public static object GetModalInputFinished(DependencyObject target)
        {
            return target.GetValue(ModalInputFinishedProperty);
        }

        public static void SetModalInputFinished(DependencyObject target, object value)
        {
            target.SetValue(ModalInputFinishedProperty, value);
        }

        private static void onModalInputFinishedChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is Window siw)
            {
                // False, null or any non-bool value leaves the window open. Because the callback
                // fires only on a change, the value must leave true before it can trigger a close
                // again.
                if (e.NewValue is bool finished && finished)
                {
                    siw?.Close();
                }
            }
        }
    }
}
