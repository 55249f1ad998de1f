/*
 * Attached behaviour that runs a command when a DataGridRow is double-clicked, passing the row's
 * data item as the parameter. Setting a non-null command adds a routed MouseDoubleClick handler to
 * the row, and setting null removes it. The handler reads the command from the row at click time,
 * so it always uses the current value.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Behaviours
{
    public class DataGridRowDoubleClickBehaviour
    {        
        public static DependencyProperty DoubleClickCommandProperty = DependencyProperty.RegisterAttached("DoubleClickCommand", typeof(ICommand), typeof(DataGridRowDoubleClickBehaviour),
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
        /// Elements other than DataGridRow are ignored, so the property takes effect only when set
        /// on rows, for example through a row style.
        /// </summary>
        private static void onDoubleClickPropertyChangedCallback(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var datagridrow = d as DataGridRow;

            if (datagridrow == null)
            {
                return;
            }

            if (e.NewValue != null)
            {
                datagridrow.AddHandler(Control.MouseDoubleClickEvent, new RoutedEventHandler(datagridMouseDoubleClick));

            }
            else
            {
                datagridrow.RemoveHandler(Control.MouseDoubleClickEvent, new RoutedEventHandler(datagridMouseDoubleClick));
            }

        }

        /// <summary>
        /// Execute is called only when CanExecute returns true for the same row item.
        /// </summary>
        private static void datagridMouseDoubleClick(object sender, RoutedEventArgs e)
        {
            var row = sender as DataGridRow;
            if (row != null)
            {
                var command = GetDoubleClickCommand(row);
                if (command.CanExecute(row.Item))
                {
                    command.Execute(row.Item);
                }
            }
        }
    }
}
