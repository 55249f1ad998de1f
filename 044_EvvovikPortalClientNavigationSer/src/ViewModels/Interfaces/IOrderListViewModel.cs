using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel for order list handling.
    /// </summary>
    public interface IOrderListViewModel : IViewModelBase
    {
        /// <summary>
        /// Creates the new order
        /// </summary>
        Order CreatedOrder { get; set; }


        /// <summary>
        /// LOAF command from view
        /// Load in orders to order list from server
        /// </summary>
        ICommand LoadOrdersAccordingToFilterSettingsCommand { get; }


        /// <summary>
        /// CMD command from view
        /// Load in orders which are in the shopping cart.
        /// </summary>
        ICommand LoadOrdersInCartCommand { get; }


        /// <summary>
        /// Gets the SearchCommand property.
        /// Opens a window for security verification and afterwards 
        /// loads orders from the server by running LOAF command
        /// </summary>
        ICommand SearchCommand { get; }


        /// <summary>
        /// Command to exit the application.
        /// </summary>
        ICommand ExitCommand { get; }

        /// <summary>
        /// Gets the SubmitOrdersCommand property.
        /// Opens a window for security verification and afterwards 
        /// submit orders from the shopping cart to the server.
        /// </summary>
        ICommand SubmitOrdersCommand { get; }


        /// <summary>
        /// Gets or sets a value indicating whether the checkbox for accepted orders is checked.
        /// </summary>
        /// <value><c>true</c> if [accepted orders is checked]; otherwise, <c>false</c>.</value>
        bool AcceptedOrdersIsChecked { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is cart orders button visible.
        /// </summary>
        /// <value><c>true</c> if this instance is cart orders button visible; otherwise, <c>false</c>.</value>
        bool IsCartOrdersButtonVisible { get; set; }


        /// <summary>
        /// Gets the current filter settings.
        /// </summary>
        /// <returns>List&lt;OrderState&gt;.</returns>
        List<OrderState> GetCurrentFilterSettings();

        /// <summary>
        /// Shows the orders were submitted successfully.
        /// </summary>
        /// <param name="submittedOrderList">The submitted order list.</param>
        Task ShowSubmittedOrdersAsync(List<Order> submittedOrderList);

        /// <summary>
        /// Reload the list according to the current filter/listrange settings.
        /// </summary>
        Task UpdateOrderListAsync();

        /// <summary>
        /// Loads the orders asynchronous.
        /// </summary>
        /// <param name="selectedOrderStates">State of the selected order.</param>
        /// <returns>Task.</returns>
        Task LoadOrdersAsync(List<OrderState> selectedOrderStates);


        /// <summary>
        /// Initializes this instance.
        /// </summary>
        void Initialize();


        /// <summary>
        /// Sets the user data.
        /// </summary>
        void SetUserData();


        /// <summary>
        /// Refreshes the UI of the current view.
        /// Segregate method into sync and ASYNC parts. ViewModel cleanup is not async. So manipulation from ASync method not possible. Thus here Sync Aspects only.
        /// </summary>
        Task RefreshUIAsync();
    }
}
