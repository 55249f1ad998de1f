/*
 * Lets a TextBox resize the LanreLixDataGridRow that contains it according to how many lines of
 * text it shows. Setting the attached bool to true on a TextBox subscribes a SizeChanged handler,
 * and setting it back to false unsubscribes it. On each size change the handler walks up the
 * visual tree to the nearest LanreLixDataGridRow and sets that row's Height to one of two fixed
 * values. Setting the property on any object that is not a TextBox stores the value but wires
 * nothing.
 */
using System.Windows;
using FenraNo.CustomControls;
using System.Windows.Controls;
using System.Windows.Media;



namespace Evvovik.DentalPortal.ConnectCenter.GuiPrototype.Attached
{
    /// <summary>
    /// Attached property that makes a TextBox set the height of its enclosing LanreLixDataGridRow from
    /// its own line count.
    /// </summary>
    public static class LanreLixTextBoxLineCountExtension
    {
        /// <summary>
        /// The row height for three or more lines, in WPF device-independent units; any TextBox
        /// with two or fewer lines gets HeightOfTwoRows instead.
        /// </summary>
        private const int HeightOfThreeRows = 51;
        private const int HeightOfTwoRows = 44;

        /// <summary>
        /// The default is false, so a TextBox is left alone until this is set to true in XAML or
        /// code; the change callback does all the event wiring.
        /// </summary>
        public static readonly DependencyProperty HasBindableLineCountWithAncestorDataGridRowProperty =
            DependencyProperty.RegisterAttached("HasBindableLineCountWithAncestorDataGridRow",
                typeof(bool),
                typeof(LanreLixTextBoxLineCountExtension),
                new FrameworkPropertyMetadata(false, HasBindableLineCountWithAncestorDataGridRowPropertyChanged));

        public static bool GetHasBindableLineCountWithAncestorDataGridRow(DependencyObject obj)
        {
            return (bool) obj.GetValue(HasBindableLineCountWithAncestorDataGridRowProperty);
        }

        public static void SetHasBindableLineCountWithAncestorDataGridRow(DependencyObject obj, bool value)
        {
            obj.SetValue(HasBindableLineCountWithAncestorDataGridRowProperty, value);
        }

        /// <summary>
        /// WPF calls this only when the effective value changes, so setting true twice in a row
        /// does not subscribe the handler twice.
        /// </summary>
        private static void HasBindableLineCountWithAncestorDataGridRowPropertyChanged(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs args)
        {
            var textBox = sender as TextBox;
            if (textBox != null && args.NewValue is bool && (bool) args.NewValue)
            {
                textBox.SizeChanged += TextBoxSizeChanged;
            }
            else if (textBox != null)
            {
                // Removing a handler that was never added does nothing, so this is harmless on a
                // TextBox that was never switched on.
                textBox.SizeChanged -= TextBoxSizeChanged;
            }
        }

        private static void TextBoxSizeChanged(object sender, SizeChangedEventArgs args)
        {
            var text = sender as TextBox;
            if (text != null)
            {
                // The TextBox must sit inside a LanreLixDataGridRow; without one, grid is null and
                // setting Height throws.
                var grid = FindAncestor<LanreLixDataGridRow>(text);
                // LineCount comes from the current layout, so 3 lines gives 51 while 2 or 1 lines
                // give 44; it reports -1 before layout is available, which also falls through to
                // 44.
                if (text.LineCount > 2)
                {
                    grid.Height = HeightOfThreeRows;
                }
                else
                {
                    grid.Height = HeightOfTwoRows;
                }
            }
        }

        /// <summary>
        /// Searching starts at the parent, so the starting object is never returned even if it is a
        /// T. The search returns null when the visual root is reached with no match.
        /// </summary>
        public static T FindAncestor<T>(DependencyObject dependencyObject) where T : class
        {
            DependencyObject target = dependencyObject;
            do
            {
                target = VisualTreeHelper.GetParent(target);
            }
            while (target != null && !(target is T));
            return target as T;
        }
    }
}
