using Evvovik.PortalClient.Domain.Model.Enum;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines a viewmodel handling orders that have been transformed to a non-inlab upload.
    /// </summary>
    public interface IInLabSubmittedOrderListViewModel : IViewModelBase
    {
        /// <summary>
        /// Reload the list if current orders/ newly loaded orders match those in the chat list and
        /// add/remove chat-items accordingly.
        /// </summary>
        Task<int> UpdateOrderListAsync(List<OrderState> selectedStates);


        /// <summary>
        /// Loads the list of submitted orders.
        /// </summary>
        /// <param name="selectedStates">The selected states.</param>
        /// <returns>The number of loaded orders.</returns>
        Task<int> LoadOrderListAsync(List<OrderState> selectedStates, string searchString = "");

    }
}
