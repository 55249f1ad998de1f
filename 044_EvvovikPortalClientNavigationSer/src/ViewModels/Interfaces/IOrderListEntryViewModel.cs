using Evvovik.PortalClient.Domain.Model;
using System;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel for an entry within an order list.
    /// </summary>
    public interface IOrderListEntryViewModel : IViewModelBase
    {
        /// <summary>
        /// Gets or sets the attached order unique identifier.
        /// </summary>
        /// <value>The attached order unique identifier.</value>
        Guid AttachedOrderUid { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IOrderListEntryViewModel"/> is checked.
        /// </summary>
        /// <value><c>true</c> if the viewmodel is checked; otherwise, <c>false</c>.</value>
        bool IsChecked { get; set; }

        /// <summary>
        /// Gets or sets the set fading switch. Used to set ListViewItem to appropriate color
        /// if current listview item is highlighted
        /// </summary>
        bool SetFadingSwitch { set; get; }

        /// <summary>
        /// Gets or sets the action that is triggered when the <see cref="IOrderListEntryViewModel.IsChecked"/> property changes.
        /// </summary>
        /// <value>The action.</value>
        Action IsCheckedChanged { get; set; }

        /// <summary>
        /// The chat action for an order that has a chat action available should point to the first chat message belonging to the order.
        /// Use <see cref="execView"/> to modify the chat.
        /// </summary>
        IOrderListActionViewModel ChatActionViewModel { get; }

        /// <summary>
        /// Executing the edit action the selected view in <see cref="PortalClientData"/> should focus the order chosen for editing.
        /// </summary>
        IOrderListActionViewModel EditOrderActionViewModel { get; }

        /// <summary>
        /// The show workticket action will open the corresponding order details window, possibly containing the standard workticket.
        /// </summary>
        IOrderListActionViewModel ShowWorkticketActionViewModel { get; }

        /// <summary>
        /// Gets the download case action view model.
        /// The download action for an order that has a download action available should trigger <see cref="OrderDetailsViewModel.ExportOrdersCommand"/>.
        /// </summary>
        IOrderListActionViewModel DownloadCaseActionViewModel { get; }

        /// <summary>
        /// The show 3d model action will open the corresponding order details window, possibly containing the 3d model view for selected order.
        /// </summary>
        IOrderListActionViewModel OrderModelActionViewModel { get; }

        /// <summary>
        /// Gets the delete action if this order's list has a delete action available.
        /// The delete action for an order that has a delete action available should trigger <see cref="OrderListController.DeleteOrder"/>.
        /// </summary>
        IOrderListActionViewModel DeleteOrderActionViewModel { get; }

        /// <summary>
        /// Gets the redirect action. The redirect action will open a window that allows for the redirect of the selected order.
        /// </summary>
        IOrderListActionViewModel RedirectOrderActionViewModel { get; }

        /// <summary>
        /// Gets the show order action. The show order action will open a window showing the data of the entire order.
        /// </summary>
        IOrderListActionViewModel ShowOrderActionViewModel { get; }


        /// <summary>
        /// Initializes the viewmodel with the specified order.
        /// </summary>
        /// <param name="order">The order.</param>
        void InitWithOrder(Order order);
    }
}
