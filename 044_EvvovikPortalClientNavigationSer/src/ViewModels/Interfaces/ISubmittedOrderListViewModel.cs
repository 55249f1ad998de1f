using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Unity;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using System.Windows;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel for a list of submitted orders.
    /// </summary>
    public interface ISubmittedOrderListViewModel : IViewModelBase
    {
        /// <summary>
        /// Gets or sets the list of submitted orders.
        /// </summary>
        /// <value>The order list.</value>
        ObservableCollection<IOrderListEntryViewModel> OrderList { get; set; }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        /// <value>The selected item.</value>
        IOrderListEntryViewModel SelectedItem { get; set; }

        /// <summary>    
        /// Gets or sets a value indicating whether the search no orders found message is visible or not.
        /// </summary>                          
        /// <value>The search no orders found message visibility.</value>
        Visibility SearchNoOrdersFoundMessageVisibility { set; get; }

        /// <summary>
        /// Gets or sets the orders loading action.
        /// </summary>
        Action OrdersLoadingAction { get; set; }

        /// <summary>
        /// Gets or sets the orders loading completed action.
        /// </summary>
        Action OrdersLoadingCompletedAction { get; set; }


        /// <summary>
        /// Gets the portal client data.
        /// </summary>
        IPortalClientData PortalClientData { get; }

        /// <summary>
        /// Gets the unity container.
        /// </summary>
        IUnityContainer UnityContainer { get; }

        /// <summary>
        /// Gets the width of the chat action column.
        /// </summary>
        double ChatActionColumnMaxWidth { get; }

        /// <summary>
        /// Reload the list if current orders/ newly loaded orders match those in the chat list and add/remove chat-items accordingly.
        /// </summary>
        Task<int> UpdateOrderListAsync(List<OrderState> selectedStates);


        /// <summary>
        /// Loads the list of submitted orders.
        /// </summary>
        /// <param name="selectedStates">The selected states.</param>
        /// <returns>The number of loaded orders.</returns>
        Task<int> LoadOrderListAsync(List<OrderState> selectedStates, string searchString = "");


        /// <summary>
        /// Highlights the submitted orders.
        /// </summary>
        /// <param name="submittedOrderList">The submitted order list.</param>
        void HighlightSubmittedOrders(List<Order> submittedOrderList);


        /// <summary>
        /// Determines if the command to show a workticket can be called.
        /// </summary>
        /// <param name="parameter">not used.</param>
        /// <returns>True if SelectedItem is not null.</returns>
        bool CanShowWorkticket(object parameter);


        /// <summary>
        /// Determines if the command to show an order can be called.
        /// </summary>
        /// <param name="parameter">not used.</param>
        /// <returns>True if SelectedItem is not null.</returns>
        bool CanShowOrder(object parameter);


        /// <summary>
        /// Shows an order.
        /// </summary>
        /// <param name="parameter">not used.</param>
        Task ShowOrderAsync(Object parameter);


        /// <summary>
        /// Shows a workticket.
        /// </summary>
        /// <param name="parameter">not used.</param>
        Task ShowWorkticketAsync(Object parameter);
    }
}
