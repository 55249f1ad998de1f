using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading.Tasks;
using Evvovik.PortalClient.DataService.RuntimeData;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.FixedLab.Repository;
using Evvovik.PortalClient.FixedLab.Repository.Interfaces;
using Evvovik.PortalClient.NavigationService.ViewModels;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using PortalMessageBoxType = Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType;

namespace Evvovik.PortalClient.FixedLab.ViewModels
{
    /// <summary>
    /// Exported as IOrderDataViewModel so MEF can hand this ortho variant to the states manager in
    /// place of the standard order data view model.
    /// </summary>
    [Export(typeof(IOrderDataViewModel))]
    public class OrthoOrderDataViewModel : OrderDataViewModel
    {
        #region Members

        /// <summary>
        /// Kept as its own reference to the order data passed to the base constructor.
        /// </summary>
        protected IOrderData orderData;

        [ImportingConstructor]
        public OrthoOrderDataViewModel(IRuntimeData runtimeData,
            IMessageHandler messageHandler,
            IUserData userData,
            IOrderData orderData,
            IPortalClientData portalClientData,
            IFileTransferData fileTransferData,
            IStreamingFileTransferData streamingFileTransferData,
            ICompanyData companyData,
            IMessageCenter messageCenter)
            : base(runtimeData, messageHandler, userData, orderData, portalClientData, fileTransferData, streamingFileTransferData, companyData, messageCenter)
        {
            this.orderData = orderData;
            // The repository is built here from the order client rather than imported, so
            // OrderRepository is set once per instance and the null check in
            // GetOrthoLabsSelectListAsync only trips if a subclass overrides it to return null.
            OrderRepository = new OrthoOrderRepository(ClientFactory.GetCerecConnectOrderClient(runtimeData, messageHandler), messageHandler);
            // The lab is always locked in this variant; the base class reads LabLock to keep the
            // user from changing the receiver.
            LabLock = true; // Always lock in Ortho version since the user should only be able to use CyviNo for Orders.
        }

        #endregion Members

        #region overridden Methods
        protected virtual IOrthoOrderRepository OrderRepository { get; }

        /// <summary>
        /// Selecting a receiver from the favourite list is always allowed.
        /// </summary>
        /// <param name="parameter"></param>
        public override bool CanSelectFavoriteReceiver(object parameter)
        {
            // Unlike the base version, no condition is checked here.
            return true;
        }
        /// <summary>
        /// Part of InitFavouriteReceiverListAsync.
        /// Selects the given receiver as order receiver.
        /// </summary>
        /// <param name="receiverToSelect">The receiver which will be selected as order receiver.</param>
        protected override async Task doSelectReceiverAsync(Company receiverToSelect)
        {
            // Partner validation is skipped, since every
            // returned lab is marked valid in initFavouriteReceiverListAsync.
            await SelectReceiverAsync(receiverToSelect);
        }

        /// <summary>
        /// The favorite receiver list has to be initialised in a own way for each product.
        /// </summary>
        /// <param name="addedLabIds"></param>
        protected async override Task initFavouriteReceiverListAsync(List<Guid> addedLabIds = null)
        {
            // Starts with an empty result so a failed call below leaves a non-null object whose
            // Status is checked instead of throwing.
            GetFavoriteReceiversSelectListResult getFavoriteReceiversResult = new GetFavoriteReceiversSelectListResult();

            try
            {
                // The product string must contain '@'; the part after the first '@' is sent as the
                // lab identifier. For "CEREC Ortho@EU" that is "EU". Without '@' the indexer
                // throws, and that exception is reported by the catch below.
                getFavoriteReceiversResult = await GetOrthoLabsSelectListAsync(runtimeData.ControlData.ComProductInfo.Product.Split('@')[1]);
            }
            catch (Exception ex)
            {
                // Errors are reported but not rethrown, so the method falls through and the lists
                // stay untouched unless Status is successful.
                messageHandler.HandleException(ex, true, PortalMessageBoxType.RetryCancel, SiEStringResource.General_ErrorTitle, SiEStringResource.OrderData_DataError_DataRetrieval, SiEStringResource.OrderData_DataError_GetFavoriteLabsUnknown);
            }

            // The lists are only cleared on success, so a failed fetch keeps the previous
            // receivers shown.
            if (getFavoriteReceiversResult.Status == GetFavoriteLabsResultCode.ResultSuccessful)
            {
                FavouriteReceiverList.Clear();
                FavouriteContractorList.Clear();
                // Mark all external partners as valid for orders.
                foreach (ExternalPartner partner in getFavoriteReceiversResult.ReceiverList.Where(x => x.ExternalPartner != null).Select(x => x.ExternalPartner))
                {
                    // Labs returned here count as orderable with a commercial connection, without
                    // any per-partner check.
                    partner.ValidForOrder = true;
                    partner.UserConnectionStatus = UserConnectionStatus.CommercialConnection;
                }
                // If an order is in progress, show the receiver selection.
                if (currentOrder != null)
                    await showReceiverSelectList(getFavoriteReceiversResult, addedLabIds);
                // The first lab is preselected, even when no order is in progress, only when no
                // receiver is selected yet; an empty list selects nothing.
                if (getFavoriteReceiversResult.ReceiverList.Count > 0 && SelectedReceiver == null)
                    await SelectReceiverAsync(getFavoriteReceiversResult.ReceiverList.First());
            }
        }

        /// <summary>
        /// Returns front- and back receivers for an ortho order.
        /// </summary>
        /// <param name="labIdentifier">The identifier for the lab. The solutions are defind by caller.</param>
        public async virtual Task<GetFavoriteReceiversSelectListResult> GetOrthoLabsSelectListAsync(String labIdentifier)
        {
            // A session must exist before the web service is called; an empty id throws
            // SessionException.
            if (runtimeData.SessionId.Equals(Guid.Empty))
                throw new SessionException("");

            if (OrderRepository == null)
                throw new RepositoryException("cerecconnect");

            // Result codes are already reported to the user by the repository; only the mapped
            // result comes back here.
            var result = await OrderRepository.GetOrthoLabsSelectListAsync(runtimeData.SessionId, labIdentifier);

            return result;
        }
        #endregion
    }
}
