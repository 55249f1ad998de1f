/*
 * Lets a binding make a LanreLixDataGrid scroll its selected row into view. Any change of the
 * attached value triggers the scroll, but the value itself is never scrolled to; only the grid's
 * current SelectedItem is. The work is queued on the grid's dispatcher so that it runs after the
 * change callback has returned.
 */
using FenraNo.CustomControls;
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.AttachedProperties
{
    public class LanreLixDataGridSelectedVisibleItem
    {
        public static readonly DependencyProperty SelectedVisibleItemProperty = DependencyProperty.RegisterAttached(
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

        /// <summary>
        /// Does nothing when the sender is not a LanreLixDataGrid, or when no item is selected at
        /// the moment the value changes.
        /// </summary>
        private static void onSelectedVisibleItemChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if (sender is LanreLixDataGrid grid && grid.SelectedItem != null)
            {
                //UpdateLayout sorgt dafür, dass das Element auch im ScrollBereich ist.
                grid.Dispatcher.InvokeAsync(new System.Action(() =>
                {
                    grid.UpdateLayout();

                    // The selection is checked again inside the queued action because it may have
                    // been cleared between queuing and running.
                    if (grid.SelectedItem != null)
                    {
                        grid.ScrollIntoView(grid.SelectedItem);
                    }
                }));
            }
        }
    }
}
