/*
 * Attached ICommand for a DataGridRow. Setting a non-null command registers a MouseDoubleClick
 * handler on the row. Setting null removes that handler. On a double-click, the command is run
 * with the row's Item when CanExecute allows it.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Behaviours
{
    /// <summary>
    /// Behaviour for handling a doubleclick on a data row.
    /// </summary>
    public class DataGridRowDoubleClickBehaviour
    {
        //using a DependencyProperty as the backing store for DoubleClickCommand.  
        //This enables animation, styling, binding, etc...
        public static DependencyProperty DoubleClickCommandProperty =
            DependencyProperty.RegisterAttached("DoubleClickCommand",
                                                typeof(ICommand),
                                                typeof(DataGridRowDoubleClickBehaviour),
                                                new PropertyMetadata(onDoubleClickPropertyChangedCallback));

        public static void SetDoubleClickCommand(UIElement element, ICommand value)
        {
            element.SetValue(DoubleClickCommandProperty, value);
        }

        public static ICommand GetDoubleClickCommand(UIElement element)
        {
            return (ICommand)element.GetValue(DoubleClickCommandProperty);
        }

        /// <summary>
        /// Elements other than DataGridRow are ignored.
        /// </summary>
        private static void onDoubleClickPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            DataGridRow row = d as DataGridRow;
            if (row == null)
                return;

            if (e.NewValue != null)
            {
                //regestry for the MouseDoubleClick
                row.AddHandler(Control.MouseDoubleClickEvent, new RoutedEventHandler(datagridMouseDoubleClick));
            }
            else
            {
                // A new delegate for the same static method compares equal to the one added, so
                // RemoveHandler finds and removes it.
                row.RemoveHandler(Control.MouseDoubleClickEvent, new RoutedEventHandler(datagridMouseDoubleClick));
            }
        }

        /// <summary>
        /// The command is read from the row at click time, so assigning a different non-null
        /// command is picked up without registering again.
        /// </summary>
        private static void datagridMouseDoubleClick(object sender, RoutedEventArgs e)
        {
            DataGridRow row = sender as DataGridRow;
            if (row != null)
            {
                ICommand doubleClickCommand = GetDoubleClickCommand(row);
                // The row's Item, its data object, is passed both to CanExecute and to Execute.
                if (doubleClickCommand.CanExecute(row.Item))
                {
                    doubleClickCommand.Execute(row.Item);
                }
            }
        }
    }
}
