/*
 * Template column that can report and end its membership in a DataGrid, so GridAccessBoundColumns
 * can move it to another grid.
 */
using FenraNo.CustomControls;
using System.Windows.Controls;

namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.BindableDataGridColumns
{
    public class BindableDataGridTemplateColumn : LanreLixDataGridTemplateColumn, IBindableDataGridColumn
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
