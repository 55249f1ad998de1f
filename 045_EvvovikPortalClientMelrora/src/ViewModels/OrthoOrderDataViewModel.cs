/*
 * Provides the MEF-exported order-data screen model for the Melrora plugin, extending the shared
 * order view model. The constructor builds an ortho order repository.
 * initFavouriteReceiverListAsync uses that repository through GetOrthoLabsSelectListAsync to load
 * labs, mark them connected, show them and preselect one. ValidateOrderDataAsync combines lab,
 * gender, upload and instruction checks for new orders and reports each change in validity to the
 * state machine.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using static Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.Melrora.Repository;
using Evvovik.PortalClient.Melrora.Repository.Interfaces;
using Evvovik.PortalClient.NavigationService.ViewModels;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;

namespace Evvovik.PortalClient.Melrora.ViewModels
{
    /// <summary>
    /// Exported under IOrderDataViewModel so MEF supplies this order screen for the Melrora
    /// plugin.
    /// </summary>
    [Export(typeof(IOrderDataViewModel))]
    public class OrthoOrderDataViewModel : OrderDataViewModel
    {
        /// <summary>
        /// Registered with this class as owner and a null default, so the property is null until
        /// InitializePropertiesAsync assigns it.
        /// </summary>
        public static readonly DependencyProperty AdditionalInstructionsViewModelProperty = DependencyProperty.Register(nameof(AdditionalInstructionsViewModel), typeof(AdditionalOrderInformationEntryViewModel),
            typeof(OrthoOrderDataViewModel), new PropertyMetadata(null));

        /// <summary>
        /// Keeps a reference to the order data alongside the one passed to the base constructor.
        /// </summary>
        protected IOrderData orderData;

        /// <summary>
        /// Getter-only and virtual; the constructor assigns it, and GetOrthoLabsSelectListAsync
        /// throws when it is null.
        /// </summary>
        protected virtual IOrthoOrderRepository OrderRepository { get; }

        public AdditionalOrderInformationEntryViewModel AdditionalInstructionsViewModel
        {
            get => (AdditionalOrderInformationEntryViewModel)GetValue(AdditionalInstructionsViewModelProperty);
            set => SetValue(AdditionalInstructionsViewModelProperty, value);
        }

        [ImportingConstructor]
        public OrthoOrderDataViewModel(
            IRuntimeData runtimeData,
            IMessageHandler messageHandler,
            IUserData userData,
            IOrderData orderData,
            IPortalClientData portalClientData,
            IFileTransferData fileTransferData,
            IStreamingFileTransferData streamingFileTransferData,
            ICompanyData companyData,
            IMessageCenter messageCenter
        ) : base(runtimeData, messageHandler, userData, orderData, portalClientData, fileTransferData, streamingFileTransferData,
            companyData, messageCenter)
        {
            this.orderData = orderData;
            // The repository is created once per view model over the order client from the client
            // factory.
            OrderRepository = new OrthoOrderRepository(DataService.RuntimeData.ClientFactory.GetCerecConnectOrderClient(runtimeData, messageHandler), messageHandler);
        }

        public override async Task InitializePropertiesAsync()
        {
            await base.InitializePropertiesAsync();
            // Exposes the additionalInstructionsViewModel field through the dependency property,
            // reading it only after base initialization has finished.
            AdditionalInstructionsViewModel = additionalInstructionsViewModel;
        }

        public override bool CanSelectFavoriteReceiver(object parameter)
        {
            // Selecting a favorite receiver is allowed whatever the parameter.
            return true;
        }

        protected override async Task doSelectReceiverAsync(Company receiverToSelect)
        {
            await SelectReceiverAsync(receiverToSelect);
        }

        protected override async Task initFavouriteReceiverListAsync(List<Guid> addedLabIds = null)
        {
            // Starts from an empty result, so if the fetch throws, the status check below decides
            // whether anything changes.
            var result = new GetFavoriteReceiversSelectListResult();
            try
            {
                // Passes the text after the first '@' of the product string, so "x@y" gives "y". A
                // string without '@' throws inside this try and goes to the handler below.
                result = await GetOrthoLabsSelectListAsync(runtimeData.ControlData.ComProductInfo.Product.Split('@')[1]);
            }
            catch (Exception e)
            {
                // The exception is reported with the Melrora connection texts and not rethrown.
                messageHandler.HandleException(e, true, PortalMessageBoxType.Error, SiEStringResource.ApplicationNameMelrora, SiEStringResource.MessageNoConnectionToMelrora, SiEStringResource.TitleOfNotConnectedToMelrora);
            }

            if (result.Status == GetFavoriteLabsResultCode.Success)
            {
                // The lists are cleared only on success; after a failure, the previous entries
                // stay.
                FavouriteReceiverList.Clear();
                FavouriteContractorList.Clear();
                // Entries without an external partner are skipped; every other partner is marked
                // valid and connected before display.
                foreach (var partner in result.ReceiverList.Where(x => x.ExternalPartner != null).Select(x => x.ExternalPartner))
                {
                    partner.ValidForOrder = true;
                    partner.UserConnectionStatus = UserConnectionStatus.Connected;
                }

                // The select list is shown only when an order is loaded, but the preselection
                // below runs either way.
                if (currentOrder != null)
                {
                    await showReceiverSelectList(result, addedLabIds);
                }

                if (result.ReceiverList.Count > 0 && SelectedReceiver == null)
                {
                    // The first lab returned is preselected only when no receiver is selected yet;
                    // an empty list leaves the current receiver unchanged.
                    await SelectReceiverAsync(result.ReceiverList.First());
                }
            }
        }

        public virtual async Task<GetFavoriteReceiversSelectListResult> GetOrthoLabsSelectListAsync(string labIdentifier)
        {
            // An empty session id means no session, so the repository is not called.
            if (runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException("");
            }

            if (OrderRepository is null)
            {
                throw new RepositoryException("cerecconnect");
            }

            var res = await OrderRepository.GetOrthoLabsSelectListAsync(runtimeData.SessionId, labIdentifier);
            return res;
        }

        public override async Task ValidateOrderDataAsync()
        {
            var previousValidationState = dataIsValid;
            dataIsValid = false;
            bool labSelected = SelectedReceiver != null;
            // '\0' stands for no gender chosen.
            bool genderSelected = !SelectedGender.Equals('\0');
            // The instructions text only counts when the mandatory flag is set; otherwise this
            // check passes.
            bool additionalInstructionsValid = !additionalInstructionsAreMandatory || !string.IsNullOrWhiteSpace(additionalInstructionsViewModel.SelectedValue);

            // Outside the New state, validity stays false from the reset above and no state
            // machine action is requested.
            if (currentOrder.State == OrderState.New)
            {
                dataIsValid = labSelected && genderSelected && orderUploaded && additionalInstructionsValid;

                // The state machine is told only when validity changes.
                if (!Equals(previousValidationState, dataIsValid))
                {
                    await this.requestStateMachineActionAsync(dataIsValid ? StateMachineActionRequest.ValidOrderData : StateMachineActionRequest.InvalidOrderData);
                }
            }
        }

        public override async Task UpdateOrderAsync()
        {
            // The return time is made optional before the base update runs.
            deliveryDateTimeViewModel.ReturnTimeMandatory = false;
            await base.UpdateOrderAsync();
        }
    }
}
