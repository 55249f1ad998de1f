/*
 * Copies the columns held in an ObservableCollection attached to a DataGrid into that grid's
 * Columns each time a whole new collection is assigned. The change callback first removes the
 * columns of the previous collection. It then detaches each bindable column from any grid that
 * still holds it and adds it to this grid. A null value, or one that is not a column collection,
 * clears every column. Adding or removing items inside an already assigned collection is not
 * tracked here; only replacing the collection has an effect.
 */
using Evvovik.PortalClient.ApplicationControlLibrary.Controls.BindableDataGridColumns;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.AttachedProperties
{
    public class GridAccessBoundColumns
    {
        /// <summary>
        /// Attached property with a default of null, so the callback runs on the first assignment
        /// of a non-null collection.
        /// </summary>
        public static readonly DependencyProperty BoundColumnsProperty = DependencyProperty.RegisterAttached("BoundColumns",
                                                                                                             typeof(ObservableCollection<DataGridColumn>),
                                                                                                             typeof(GridAccessBoundColumns),
                                                                                    new FrameworkPropertyMetadata(null, onBoundColumnsPropertyChanged));

        /// <summary>
        /// Elements that are not a DataGrid are ignored, so setting the property elsewhere has no
        /// effect.
        /// </summary>
        private static void onBoundColumnsPropertyChanged(DependencyObject element, DependencyPropertyChangedEventArgs args)
        {
            if (element is DataGrid grid)
            {
                if (args.NewValue is ObservableCollection<DataGridColumn> columns)
                {
                    // The columns of the previous collection are taken out first, so a new
                    // collection replaces them instead of adding to them.
                    if (args.OldValue is ObservableCollection<DataGridColumn> oldColumns)
                    {
                        foreach (var oldColumn in oldColumns)
                        {
                            grid.Columns.Remove(oldColumn);
                        }
                    }

                    foreach (var column in columns)
                    {
                        // A bindable column still held by another grid, such as one that showed
                        // the same collection before, is removed from that grid before it is added
                        // here; columns of other types are added as they are.
                        if (column is IBindableDataGridColumn bindableColumn)
                        {
                            if (bindableColumn.HasOwner)
                            {
                                bindableColumn.RemoveFromOwner();
                            }
                        }
                        grid.Columns.Add(column);
                    }
                }
                else
                {
                    // This also removes columns that did not come from a bound collection.
                    grid.Columns.Clear();
                }
            }
        }

        /// <summary>
        /// Returns null for a null element instead of reading from it.
        /// </summary>
        public static ObservableCollection<DataGridColumn> GetBoundColumns(DependencyObject element)
        {
            if (element != null)
            {
                return (ObservableCollection<DataGridColumn>)element.GetValue(BoundColumnsProperty);
            }
            return null;
        }

        /// <summary>
        /// A null element is ignored.
        /// </summary>
        public static void SetBoundColumns(DependencyObject element, ObservableCollection<DataGridColumn> value)
        {
            if (element != null)
            {
                element.SetValue(BoundColumnsProperty, value);
            }
        }
    }
}
