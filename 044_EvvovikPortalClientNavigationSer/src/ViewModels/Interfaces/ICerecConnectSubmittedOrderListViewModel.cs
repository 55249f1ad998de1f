using Evvovik.PortalClient.Domain.Model.Enum;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines an interface for a viewmodel handling a list of submitted cerec connect orders.
    /// </summary>
    public interface ICerecConnectSubmittedOrderListViewModel : IViewModelBase
    {
        /// <summary>
        /// Reload the list if current orders/ newly loaded orders match those in the chat list and add/remove chat-items accordingly.
        /// </summary>
        Task<int> UpdateOrderListAsync(List<OrderState> selectedStates);


        /// <summary>
        /// Loads the list of submitted cerec connect orders.
        /// </summary>
        /// <param name="selectedStates">The selected states.</param>
        /// <returns>The number of loaded orders.</returns>
        Task<int> LoadOrderListAsync(List<OrderState> selectedStates, string searchString = "");
    }
}
