namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel that handles the view of inlab orders.
    /// </summary>
    public interface IInLabOrderListViewModel : IOrderListViewModel
    {
        /// <summary>
        /// Gets or sets a value indicating whether this instance is in lab view.
        /// </summary>
        /// <value><c>true</c> if this instance is in lab view; otherwise, <c>false</c>.</value>
        bool IsInLabView { get; set; }

        /// <summary>Whether the declined orders checkbox is checked.</summary>
        bool DeclinedOrdersIsChecked { get; set; }

        /// <summary>Whether the list shows the orders of the lab (contractor) rather than of the purchaser.</summary>
        bool IsContractorViewActive { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the accepted inlab orders checkbox is checked.
        /// </summary>
        /// <value><c>true</c> if this the accepted inlab orders checkbox is checked; otherwise, <c>false</c>.</value>
        bool AcceptedInLabOrdersIsChecked { get; set; }


        /// <summary>
        /// Gets or sets a value indicating whether the declined inlab orders checkbox is checked.
        /// </summary>
        /// <value><c>true</c> if this the declined inlab orders checkbox is checked; otherwise, <c>false</c>.</value>
        bool DeclinedInLabOrdersIsChecked { get; set; }

        /// <summary>
        /// Changes the ViewMode.
        /// </summary>
        void ChangeView();
    }
}
