namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// The numbers are exchanged with the server, so they must stay fixed.
    /// </summary>
    public enum OrderState
    {
        /// <summary>
        /// Zero, so an order with no state set reads as not in the cart.
        /// </summary>
        NotInCart = 0,
        InCart = 1,
        Ordered = 2,
        Accepted = 3,
        Declined = 4,
        Processing = 5,
        // named by the portal client's states managers (043)
        COMPLETE,
        Canceled,
        Delivered,
        ERROR,
        Finalizing,
        INCOMPLETE,
        InfoRequired,
        None,
        Processed,
        ToBeApproved,
        // The plugins (045, 046) name the state of an order still being entered (not yet in the
        // cart), which today's order data view model validates.
        New = NotInCart,
        Editable = NotInCart,
    }
}
