using System.Windows;
using System.Windows.Controls;

namespace FenraNo.CustomControls
{
    /// <summary>
    /// The LanreLix data grid; its columns can carry a name (ColumnName) under which their order and
    /// sorting are kept (see ColumnInfo).
    /// </summary>
    public class LanreLixDataGrid : DataGrid
    {
        public static readonly DependencyProperty ColumnNameProperty =
            DependencyProperty.RegisterAttached("ColumnName", typeof(string), typeof(LanreLixDataGrid), new FrameworkPropertyMetadata(null));

        static LanreLixDataGrid()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixDataGrid), new FrameworkPropertyMetadata(typeof(LanreLixDataGrid)));
        }

        public static string GetColumnName(DependencyObject obj) => (string)obj.GetValue(ColumnNameProperty);

        public static void SetColumnName(DependencyObject obj, string value) => obj.SetValue(ColumnNameProperty, value);

        protected override DependencyObject GetContainerForItemOverride() => new LanreLixDataGridRow();
    }

    public class LanreLixDataGridRow : DataGridRow
    {
        static LanreLixDataGridRow()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(LanreLixDataGridRow), new FrameworkPropertyMetadata(typeof(LanreLixDataGridRow)));
        }
    }

    public class LanreLixDataGridTextColumn : DataGridTextColumn
    {
    }

    public class LanreLixDataGridCheckBoxColumn : DataGridCheckBoxColumn
    {
    }

    public class LanreLixDataGridTemplateColumn : DataGridTemplateColumn
    {
    }

    /// <summary>A column of buttons; it keeps its place when the column order is restored.</summary>
    public class LanreLixDataGridButtonColumn : DataGridTemplateColumn
    {
    }
}
