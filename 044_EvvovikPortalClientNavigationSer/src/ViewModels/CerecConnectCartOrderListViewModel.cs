/*
 * Adds no behaviour of its own: every dependency goes unchanged to CartOrderListViewModel, so
 * loading and commands come from that base, and the class can be resolved as
 * ICerecConnectCartOrderListViewModel.
 */
using Unity;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Helper.Interfaces;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// The dentist's cart: the orders in the cart, loaded by the base list.
    /// </summary>
    public class CerecConnectCartOrderListViewModel : CartOrderListViewModel, ICerecConnectCartOrderListViewModel
    {
        /// <summary>
        /// The arguments must stay in the base constructor's order, because they are handed on one
        /// to one.
        /// </summary>
        public CerecConnectCartOrderListViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IUnityContainer unityContainer,
            IOrderData orderData, IPortalClientData portalClientData, IOrderListHelper orderListHelper)
            : base(runtimeData, messageHandler, unityContainer, orderData, portalClientData, orderListHelper)
        {
        }
    }
}
