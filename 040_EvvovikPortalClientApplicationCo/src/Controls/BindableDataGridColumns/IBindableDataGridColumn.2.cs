namespace Evvovik.PortalClient.ApplicationControlLibrary.Controls.BindableDataGridColumns
{
    /// <summary>
    /// Lets GridAccessBoundColumns detach a column from its previous DataGrid before adding it
    /// elsewhere.
    /// </summary>
    public interface IBindableDataGridColumn
    {
        /// <summary>
        /// Determines whether this instance has an owner, i.e. is already added to another collection
        /// </summary>
        bool HasOwner { get; }

        /// <summary>
        /// Removes this instance from its current owner
        /// </summary>
        void RemoveFromOwner();
    }
}
