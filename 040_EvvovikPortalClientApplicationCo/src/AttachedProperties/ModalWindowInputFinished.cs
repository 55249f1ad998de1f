/*
 * Closes a Window when the attached value becomes the boolean true, so a binding can end a modal
 * dialog. The property is typed object. Any other value, such as false, null or the string "True",
 * leaves the window open.
 */
using System.Windows;

namespace Evvovik.PortalClient.ApplicationControlLibrary.AttachedProperties
{
    public class ModalWindowInputFinished
    {
        public static readonly DependencyProperty ModalInputFinishedProperty = DependencyProperty.RegisterAttached(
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
            // On a sender that is not a Window this gives null, and the null-conditional call
            // skips closing.
            var window = sender as Window;
            if (e.NewValue is bool finished && finished)
            {
                window?.Close();
            }
        }
    }
}
