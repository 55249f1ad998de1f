/*
 * Text column that can report and end its membership in a DataGrid, so GridAccessBoundColumns can
 * move it to another grid.
 */
using System.Windows.Controls;
using FenraNo.CustomControls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.BindableDataGridColumns
{
    public class BindableDataGridTextColumn : LanreLixDataGridTextColumn, IBindableDataGridColumn
    {
        public bool HasOwner
        {
            get { return DataGridOwner != null; }
        }

        /// <summary>
        /// Does nothing when the column belongs to no grid.
        /// </summary>
        public void RemoveFromOwner()
        {
            if (DataGridOwner != null)
            {
                DataGridOwner.Columns.Remove(this);
            }
        }
    }
}
