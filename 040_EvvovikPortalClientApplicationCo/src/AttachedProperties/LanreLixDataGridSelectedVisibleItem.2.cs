/*
 * Attached property that, whenever its bound value changes on a LanreLixDataGrid, scrolls the grid
 * to the row that is currently selected. The bound value itself is never read and serves only as a
 * trigger.
 */
using System.Windows;
using FenraNo.CustomControls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.AttachedProperties
{
    public class LanreLixDataGridSelectedVisibleItem
    {
        public static readonly DependencyProperty SelectedVisibleItemProperty =
            DependencyProperty.RegisterAttached(
                "SelectedVisibleItem",
                typeof(object),
                typeof(LanreLixDataGridSelectedVisibleItem),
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
            if (sender is LanreLixDataGrid lanrelixControl)
            {
                // Scrolling is queued on the dispatcher so it runs after pending work.
                // UpdateLayout brings the row containers up to date first so that ScrollIntoView
                // can find the row.
                if (lanrelixControl.SelectedItem != null)
                    lanrelixControl.Dispatcher.InvokeAsync(
                        () =>
                        {
                            lanrelixControl.UpdateLayout();
                            // Selection is checked again because it may be cleared before the
                            // queued action runs.
                            if (lanrelixControl.SelectedItem != null)
                                lanrelixControl.ScrollIntoView(lanrelixControl.SelectedItem);
                        });
            }
        }
    }
}
