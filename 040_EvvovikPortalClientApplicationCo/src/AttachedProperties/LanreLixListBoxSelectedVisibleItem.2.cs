/*
 * Attached property that scrolls a LanreLixListBox to an item whenever the bound value changes.
 * The target is the current selection when there is one, otherwise the new bound value itself.
 */
using System.Windows;
using System.Windows.Controls;
using FenraNo.CustomControls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.AttachedProperties
{
    public class LanreLixListBoxSelectedVisibleItem
    {
        public static readonly DependencyProperty SelectedVisibleItemProperty =
            DependencyProperty.RegisterAttached(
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

        private static void onSelectedVisibleItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is LanreLixListBox lanrelixControl)
            {
                if (lanrelixControl.SelectedItem != null)
                {
                    scrollToItem(lanrelixControl, lanrelixControl.SelectedItem);
                }
                else
                {
                    // With no selection, the bound value becomes the target, and a null new value
                    // leads to no scroll.
                    scrollToItem(lanrelixControl, e.NewValue);
                }
            }
        }

        /// <summary>
        /// Queues the scroll on the dispatcher so it runs after pending work. The item is captured
        /// at call time, so a later change of selection does not redirect the scroll. UpdateLayout
        /// refreshes the item containers before ScrollIntoView looks for the item.
        /// </summary>
        private static void scrollToItem(LanreLixListBox target, object selectedItem)
        {
            target.Dispatcher.InvokeAsync(
                () =>
                    {
                        target.UpdateLayout();
                        if (selectedItem != null)
                            target.ScrollIntoView(selectedItem);
                    });
        }
    }
}
