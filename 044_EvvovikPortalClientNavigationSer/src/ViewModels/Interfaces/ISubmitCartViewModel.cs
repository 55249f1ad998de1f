using Evvovik.PortalClient.Domain.Model;
using System.Collections.Generic;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel for submitting a cart, where the cart is represented by a list of orders.
    /// </summary>
    public interface ISubmitCartViewModel : IViewModelBase
    {
        /// <summary>
        /// Gets or sets the name of the purchaser company.
        /// </summary>
        /// <value>The name of the purchaser company.</value>
        string PurchaserCompanyName { get; set; }

        /// <summary>
        /// Gets or sets the purchaser shipping address.
        /// </summary>
        /// <value>The purchaser shipping address.</value>
        Address PurchaserShippingAddress { set; get; }

        /// <summary>
        /// Gets or sets the purchaser billing address.
        /// </summary>
        /// <value>The purchaser billing address.</value>
        Address PurchaserBillingAddress { set; get; }

        /// <summary>
        /// Gets the order list.
        /// </summary>
        List<Order> OrderList { get; }

        /// <summary>
        /// Did the orders in the <see cref="OrderList"/> get submitted to the server?
        /// </summary>
        bool OrdersHaveBeenSubmitted { get; }

        /// <summary>
        /// Sets the selected orders.
        /// </summary>
        /// <param name="selectedOrderList">The selected order list.</param>
        void SetSelectedOrders(List<Order> selectedOrderList);

        /// <summary>
        /// Retrieves the currently remembered login data.
        /// </summary>
        void RetrieveRememberedLoginData();
    }
}
