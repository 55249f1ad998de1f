using Evvovik.PortalClient.Domain.Model.Enum;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.NavigationService.ViewModels.Interfaces
{
    /// <summary>
    /// Defines an interface for viewmodel Submitted orders of a lab that has the Cerec view enabled.
    /// </summary>
    public interface IInLabCerecViewSubmittedOrderListViewModel : IViewModelBase
    {
        /// <summary>
        /// Reload the list if current orders/ newly loaded orders match those in the chat list and
        /// add/remove chat-items accordingly.
        /// </summary>
        Task<int> UpdateOrderListAsync(List<OrderState> selectedStates);


        /// <summary>
        /// Loads the order list by the given parameter.
        /// </summary>
        /// <param name="selectedStates">The selected states.</param>
        /// <returns>The number of loaded orders.</returns>
        Task<int> LoadOrderListAsync(List<OrderState> selectedStates, string searchString = "");
    }
}
