/*
 * Attached property that fills a DataGrid's Columns from a bound collection of DataGridColumn
 * objects, so that a binding can supply the column set. The change callback removes the previous
 * collection's columns and adds the new ones, first detaching any bindable column from an earlier
 * owner. It copies only the columns present when the value is assigned and does not subscribe to
 * later changes in the collection.
 */
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using Evvovik.PortalClient.ApplicationControlLibrary.Controls.BindableDataGridColumns;

namespace Evvovik.PortalClient.ApplicationControlLibrary.AttachedProperties
{
    public class GridAccessBoundColumns
    {
        /// <summary>
        /// Registered with a null default. The callback runs on each change of value and does
        /// nothing on elements that are not a DataGrid.
        /// </summary>
        public static readonly DependencyProperty BoundColumnsProperty = DependencyProperty.RegisterAttached(
            "BoundColumns",
            typeof(ObservableCollection<DataGridColumn>),
            typeof(GridAccessBoundColumns),
            new FrameworkPropertyMetadata(null, onBoundColumnsPropertyChanged));

        private static void onBoundColumnsPropertyChanged(
            DependencyObject element,
            DependencyPropertyChangedEventArgs args)
        {
            var grid = element as DataGrid;

            if (grid != null)
            {
                var newColumns = (ObservableCollection<DataGridColumn>)args.NewValue;
                if (newColumns != null)
                {
                    // Only the old collection's columns are removed, so other columns on the grid
                    // stay. For example, with old {A,B} and new {B,C}, A and B are removed, then B
                    // and C are added.
                    var oldColumns = args.OldValue as ObservableCollection<DataGridColumn>;
                    if (oldColumns != null)
                    {
                        foreach (var oldColumn in oldColumns)
                        {
                            grid.Columns.Remove(oldColumn);
                        }
                    }

                    foreach (var column in newColumns)
                    {
                        // A column can belong to only one grid's Columns at a time, so a bindable
                        // column still owned elsewhere is released before it is added here.
                        if (column is IBindableDataGridColumn bindableColumn && bindableColumn.HasOwner)
                        {
                            bindableColumn.RemoveFromOwner();
                        }

                        grid.Columns.Add(column);
                    }
                }
                else
                {
                    // Clearing on null removes every column on the grid, including columns that
                    // were not added through this property.
                    grid.Columns.Clear();
                }
            }
        }

        public static ObservableCollection<DataGridColumn> GetBoundColumns(DependencyObject element)
        {
            if (element != null)
            {
                return (ObservableCollection<DataGridColumn>)element.GetValue(BoundColumnsProperty);
            }

            return null;
        }

        public static void SetBoundColumns(DependencyObject element, ObservableCollection<DataGridColumn> value)
        {
            element?.SetValue(BoundColumnsProperty, value);
        }
    }
}
