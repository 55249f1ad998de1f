/*
 * Lets a binding make a LanreLixListBox scroll an item into view whenever the attached value
 * changes. The selected item is preferred. When nothing is selected, the new attached value itself
 * is scrolled to, so the value should be an item of the list. Scrolling is queued on the
 * dispatcher and runs after a layout pass.
 */
using FenraNo.CustomControls;
using System.Windows;

namespace Evvovik.PortalClient.ApplicationControlLibrary.AttachedProperties
{
    public class LanreLixListBoxSelectedVisibleItem
    {
        public static readonly DependencyProperty SelectedVisibleItemProperty = DependencyProperty.RegisterAttached(
                                                                                        "SelectedVisibleItem",
                                                                                        typeof(object),
                                                                                        typeof(LanreLixListBoxSelectedVisibleItem),
                                                                                        new PropertyMetadata(null, onSelectedVisibleItemChanged));

        public static object GetSelectedVisibleItem(DependencyObject target)
        {
            return target.GetValue(SelectedVisibleItemProperty);
        }

        public static void SetSelectedVisibleItem(DependencyObject target, object value)
        {
            target.SetValue(SelectedVisibleItemProperty, value);
        }

        /// <summary>
        /// Example: with no selection and the value set to item B, B is scrolled into view; with A
        /// selected, A is used and the value is ignored. Senders of other types are ignored.
        /// </summary>
        private static void onSelectedVisibleItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is LanreLixListBox grid)
            {
                //UpdateLayout sorgt dafür, dass das Element auch im ScrollBereich ist.
                if (grid.SelectedItem != null)
                {
                    scrollToItem(grid, grid.SelectedItem);
                }
                else
                {
                    scrollToItem(grid, e.NewValue);
                }
            }
        }

        /// <summary>
        /// The item is captured when the action is queued, so a selection change before it runs
        /// does not alter the target.
        /// </summary>
        private static void scrollToItem(LanreLixListBox target, object selectedItem)
        {
            target.Dispatcher.InvokeAsync(new System.Action(() =>
            {
                target.UpdateLayout();

                // A null item, such as when the value is cleared while nothing is selected, only
                // updates the layout.
                if (selectedItem != null)
                {
                    target.ScrollIntoView(selectedItem);
                }
            }));
        }
    }
}
