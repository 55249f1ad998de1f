/*
 * Gives the order information screen a view model that adds nothing to ViewModelBase; its
 * constructor only passes the runtime data and message handler through to the base class.
 */
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>The view model that 043's Initializer registers for IOrderInfoViewModel.</summary>
    public class OrderInfoViewModel : ViewModelBase, IOrderInfoViewModel
    {
        public OrderInfoViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler)
            : base(runtimeData, messageHandler)
        {
        }
    }
}
