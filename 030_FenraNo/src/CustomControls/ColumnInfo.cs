/*
 * Captures a grid column's name, display position and sort direction, and can later move a column
 * back to its saved position, clamped to the grid's column count.
 */
using System.Windows.Controls;

namespace FenraNo.CustomControls
{
   public struct ColumnInfo
   {
      public string Name;
      public int Index;
      public int? SortDirection;

      public ColumnInfo(DataGridColumn column)
      {
         Name = column.GetValue(LanreLixDataGrid.ColumnNameProperty) as string;
         Index = column.DisplayIndex;
         SortDirection = (int?)column.SortDirection;
      }

      public void Apply(DataGridColumn column, int gridColumnCount)
      {
         if (column.DisplayIndex != Index && (!(column is LanreLixDataGridButtonColumn))) // don't move button columns, they will be out of place
         {
            int MaxColumnIndex = gridColumnCount == 0 ? 0 : gridColumnCount - 1;
            // For example, a saved Index of 7 in a five-column grid becomes 4, and an empty grid
            // gives 0.
            column.DisplayIndex = Index <= MaxColumnIndex ? Index : MaxColumnIndex;
         }
      }
   }
}
