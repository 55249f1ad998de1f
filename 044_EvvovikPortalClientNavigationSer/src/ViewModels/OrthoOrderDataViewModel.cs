/*
 * Specializes the order data view model for ortho orders: it passes every dependency unchanged to
 * the base constructor, always permits favorite-receiver selection and hands receiver selection to
 * the base class's SelectReceiverAsync.
 */
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    public class OrthoOrderDataViewModel : OrderDataViewModel, IOrthoOrderDataViewModel
    {
        public OrthoOrderDataViewModel(IRuntimeData runtimeData, IMessageHandler messageHandler, IUserData userData, IOrderData orderData,
            IPortalClientData portalClientData, IFileTransferData fileTransferData, IStreamingFileTransferData streamingFileTransferData,
            ICompanyData companyData, IMessageCenter messageCenter) 
            : base(runtimeData, messageHandler, userData, orderData, portalClientData, fileTransferData, streamingFileTransferData, companyData, messageCenter)
        {
        }

        /// <summary>
        /// Ignores the parameter, so favorite-receiver selection is enabled in every state.
        /// </summary>
        public override bool CanSelectFavoriteReceiver(object parameter)
        {
            return true;
        }

        /// <summary>
        /// Awaits the base SelectReceiverAsync with the same company, so any exception from it
        /// reaches this method's caller.
        /// </summary>
        protected override async Task doSelectReceiverAsync(Company receiverToSelect)
        {
            await base.SelectReceiverAsync(receiverToSelect);
        }
    }
}
