/*
 * Attached property that, when set to true, moves logical and keyboard focus onto an element. For
 * a TextBox or LanreLixPasswordBox it also places the caret after the last character. Setting the
 * property to false does nothing, so it never takes focus away.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using FenraNo.CustomControls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Behaviours
{
    public static class FocusBehavior
    {
        public static readonly DependencyProperty IsFocusedProperty =
            DependencyProperty.RegisterAttached(
                "IsFocused",
                typeof(bool),
                typeof(FocusBehavior),
                new FrameworkPropertyMetadata(false, onIsFocusedPropertyChanged));

        private static void onIsFocusedPropertyChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            if (!(element is UIElement target))
                return;

            if ((bool)args.NewValue == false)
                return;

            // Focusing is queued at Input priority so it runs after the current property change
            // and pending layout work, when the element may first be able to accept focus.
            target.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    // Elements that are not focusable are skipped silently.
                    if (target.Focusable)
                    {
                        try
                        {
                            target.Focus();
                            Keyboard.Focus(target);
                            if (target is LanreLixPasswordBox pb)
                            {
                                // Selecting from the text length with a length of zero puts the
                                // caret at the end. For example, a length of 5 places it after the
                                // fifth character.
                                pb.Select(pb.UnsafePassword.Length, 0);
                            }
                            if (target is TextBox tb)
                            {
                                tb.Select(tb.Text.Length, 0);
                            }
                        }
                        catch
                        {
                            //intentionaly omit. Prevennt exceptions from Focus/Keyboard methods
                        }
                    }
                }),
                DispatcherPriority.Input);
        }

        /// <summary>
        /// A null element reads as false.
        /// </summary>
        public static bool GetIsFocused(DependencyObject element)
        {
            return element != null && (bool)element.GetValue(IsFocusedProperty);
        }

        public static void SetIsFocused(DependencyObject element, bool value)
        {
            element?.SetValue(IsFocusedProperty, value);
        }
    }
}
