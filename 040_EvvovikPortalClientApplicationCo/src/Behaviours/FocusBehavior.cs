/*
 * Attached bool that moves focus to an element when set to true and leaves focus alone when set to
 * false. Focusing is queued at Input priority, and both logical and keyboard focus are set. The
 * caret is then placed at the end of the text in a TextBox or a LanreLixPasswordBox. The callback
 * runs only on a change, so the value must return to false before another true focuses again.
 */
using FenraNo.CustomControls;
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Threading;


namespace Evvovik.PortalClient.ApplicationControlLibrary.Behaviours
{
    public static class FocusBehavior
    {
        public static readonly DependencyProperty IsFocusedProperty = DependencyProperty.RegisterAttached("IsFocused",
                                                                                                        typeof(bool),
                                                                                                        typeof(FocusBehavior),
                                                                                           new FrameworkPropertyMetadata(false, onIsFocusedPropertyChanged));

        /// <summary>
        /// Elements that are not a UIElement are ignored.
        /// </summary>
        private static void onIsFocusedPropertyChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            var target = element as UIElement;
            if (target == null)
                return;

            // The unboxing cast holds because the property is registered as bool.
            var newValue = (bool)args.NewValue;
            if (!newValue)
            {
                return;
            }

            // Input priority lets pending work at higher priorities, such as bindings and layout,
            // finish before focus is moved.
            target.Dispatcher.BeginInvoke(new Action(() =>
            {
                // Non-focusable elements are skipped.
                if (target.Focusable)
                {
                    try
                    {
                        target.Focus();
                        Keyboard.Focus(target);

                        var passwordBox = target as LanreLixPasswordBox;
                        if (passwordBox != null)
                        {
                            // A zero-length selection starting at the text length puts the caret
                            // at the end; with a length of 5, the call is Select(5, 0).
                            passwordBox.Select(passwordBox.UnsafePassword.Length, 0);
                        }
                        TextBox textBox = target as TextBox;
                        if (textBox != null)
                        {
                            textBox.Select(textBox.Text.Length, 0);
                        }
                    }
                    catch { }
                }
            }), DispatcherPriority.Input);
        }

        /// <summary>
        /// Returns false for a null element.
        /// </summary>
        public static bool GetIsFocused(DependencyObject element)
        {
            if (element != null)
            {
                return (bool)element.GetValue(IsFocusedProperty);
            }
            return false;
        }

        /// <summary>
        /// A null element is ignored.
        /// </summary>
        public static void SetIsFocused(DependencyObject element, bool value)
        {
            if (element != null)
            {
                element.SetValue(IsFocusedProperty, value);
            }
        }
    }
}
