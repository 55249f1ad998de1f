/*
 * Lets GridAccessBoundColumns detach a column from its current grid.
 */
namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.BindableDataGridColumns
{
    public interface IBindableDataGridColumn
    {
        bool HasOwner { get; }

        void RemoveFromOwner();
    }
}
