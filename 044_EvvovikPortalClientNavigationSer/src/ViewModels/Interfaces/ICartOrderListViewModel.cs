using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Event;
using System;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines an interface for a viewmodel listing orders that reside in a cart.
    /// </summary>
    public interface ICartOrderListViewModel : IViewModelBase
    {
        /// <summary>
        /// Creates the new order
        /// </summary>
        Order CreatedOrder { get; set; }


        /// <summary>
        /// Occurs if an order was deleted.
        /// </summary>
        event EventHandler<EntityPropertyChangedEventArgs> OrderDeleted;


        /// <summary>
        /// Loads the cart order list.
        /// </summary>
        /// <returns>The number of loaded orders.</returns>
        Task<int> LoadCartOrderListAsync(string searchString = "");


        /// <summary>
        /// Cleans up the instance.
        /// </summary>
        void CleanUp();


        /// <summary>
        /// Submit a cart.
        /// </summary>
        Task SubmitCartAsync();


        /// <summary>
        /// Determines if the command to submit the currently listed cart can be called.
        /// </summary>
        /// <returns>true if the command to submit the currently listed cart can be called.</returns>
        bool CanSubmitCart();


        /// <summary>
        /// Reloads the cart order list and yields an int result, like LoadCartOrderListAsync.
        /// Unlike that method, it takes no search string.
        /// </summary>
        Task<int> UpdateOrderListAsync();

        /// <summary>
        /// Takes an unused-style object parameter so it can serve as an ICommand can-execute check.
        /// </summary>
        bool CanEditOrder(object parameter);
    }
}
