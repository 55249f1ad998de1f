using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Evvovik.PortalClient.DataService.RuntimeData;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Exceptions;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.ViewModels;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.CysaRen.Repository;
using Evvovik.PortalClient.CysaRen.Repository.Interfaces;
using PortalClientResource = Evvovik.PortalClient.Domain.PortalClientResourceManager.SiEStringResource;

namespace Evvovik.PortalClient.CysaRen.ViewModels
{
    /// <inheritdoc/>
    [Export(typeof(IOrderDataViewModel))]
    public class OrthoOrderDataViewModel : OrderDataViewModel
    {
        /// <summary>
        /// The view model for additional instruction entry dependency property
        /// </summary>
        public static readonly DependencyProperty AdditionalInstructionsViewModelProperty =
           DependencyProperty.Register(
               "AdditionalInstructionsViewModel",
               typeof(AdditionalOrderInformationEntryViewModel),
               typeof(OrthoOrderDataViewModel),
               new PropertyMetadata(null));
        #region properties

        /// <summary>
        /// The order data instance
        /// </summary>
        protected IOrderData orderData;
        #endregion

        /// <summary>
        /// The repository for orthodontic order actions
        /// </summary>
        protected virtual IOrthoOrderRepository OrderRepository { get; }

        /// <inheritdoc/>
        public AdditionalOrderInformationEntryViewModel AdditionalInstructionsViewModel
        {
            get => (AdditionalOrderInformationEntryViewModel)GetValue(AdditionalInstructionsViewModelProperty);
            set => SetValue(AdditionalInstructionsViewModelProperty, value);
        }

        /// <inheritdoc/>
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
            IMessageCenter messageCenter)
           : base(runtimeData, messageHandler, userData, orderData, portalClientData, fileTransferData, streamingFileTransferData, companyData, messageCenter)
        {
            this.orderData = orderData;
            OrderRepository = new OrthoOrderRepository(ClientFactory.GetCerecConnectOrderClient(runtimeData, messageHandler), messageHandler);
        }

        /// <inheritdoc/>
        public override async Task InitializePropertiesAsync()
        {
            await base.InitializePropertiesAsync();
            // The field is filled during base initialization, so this copy must come after the
            // await for the dependency property to point at it.
            AdditionalInstructionsViewModel = additionalInstructionsViewModel;
        }

        /// <inheritdoc/>
        public override bool CanSelectFavoriteReceiver(object parameter)
        {
            // Favorite receiver selection is always allowed in the ortho flow.
            return true;
        }

        /// <inheritdoc/>
        protected override async Task doSelectReceiverAsync(Company receiverToSelect)
        {
            // Partner validation is skipped for ortho receivers, because the preceding refresh
            // already marked external partners as valid.
            await this.SelectReceiverAsync(receiverToSelect);
        }

        /// <inheritdoc/>
        protected override async Task initFavouriteReceiverListAsync(List<Guid> addedLabIds = null)
        {
            // A default result starts out not Success, so a thrown exception leaves both receiver
            // lists and the current selection exactly as they were.
            GetFavoriteReceiversSelectListResult result = new GetFavoriteReceiversSelectListResult();
            try
            {
                // Split('@')[1] assumes Product holds at least one '@'; with none it throws
                // IndexOutOfRangeException, which the catch below turns into the "favorite labs
                // unavailable" warning, just like a service failure.
                result = await this.GetOrthoLabsSelectListAsync(this.runtimeData.ControlData.ComProductInfo.Product.Split('@')[1]);
            }
            catch (Exception ex)
            {
                this.messageHandler.HandleException(ex, true, MessageBoxEnums.PortalMessageBoxType.OK_Warning, PortalClientResource.InformationString, PortalClientResource.GetFavoriteLabsFailed, PortalClientResource.InformationFavoriteLabsUnavailable, true, true, LogType.Error);
            }

            // only touch receivers if request succeeded
            if (result.Status == GetFavoriteLabsResultCode.Success)
            {
                // Both lists are cleared only after a successful response, so a failed refresh
                // never leaves the user with an empty receiver choice.
                this.FavouriteReceiverList.Clear();
                this.FavouriteContractorList.Clear();

                // in case that many favorite labs are not partners, we should set all of them to valid for order via ExternalPartner
                foreach (var externalPartner in result.ReceiverList.Where(x => x.ExternalPartner != null).Select(x => x.ExternalPartner))
                {
                    // Every returned lab with an ExternalPartner is forced orderable and
                    // registered, so labs that are not direct partners are still accepted for
                    // ortho orders.
                    externalPartner.ValidForOrder = true;
                    externalPartner.UserConnectionStatus = UserConnectionStatus.Registered;
                }

                // The select list needs an order to build against; without one the lists stay
                // empty, yet the first receiver below is still preselected.
                if (this.currentOrder != null)
                {
                    await this.showReceiverSelectList(result, addedLabIds);
                }

                // in case that optimal preferred receiver is not filled at all, we need to set new preselected company here (marked as preferred receiver in list)
                if (result.ReceiverList.Count > 0 && this.SelectedReceiver == null)
                {
                    // The first lab in the service's order becomes the selected receiver only when
                    // no receiver is selected yet.
                    await this.SelectReceiverAsync(result.ReceiverList.First()!);
                }
            }
        }

        /// <summary>
        /// Get the ortho labs that list the user as favorite users from the service
        /// </summary>
        /// <param name="labIdentifier">The laboratories identifier</param>
        /// <returns>The result of the service call</returns>
        public virtual async Task<GetFavoriteReceiversSelectListResult> GetOrthoLabsSelectListAsync(string labIdentifier)
        {
            // An empty session id means no login; failing here stops the request before it reaches
            // the service and lands in the caller's exception handler.
            if (this.runtimeData.SessionId.Equals(Guid.Empty))
            {
                throw new SessionException(string.Empty);
            }

            // OrderRepository is virtual, so an override may return null; this turns that into a
            // repository error rather than a NullReferenceException.
            if (this.OrderRepository == null)
            {
                throw new RepositoryException("cerecconnect");
            }

            return await this.OrderRepository.GetOrthoLabsSelectListAsync(this.runtimeData.SessionId, labIdentifier);
        }

        /// <inheritdoc/>
        public override async Task ValidateOrderDataAsync()
        {
            // The old value is kept so the state machine is told only when validity actually
            // changes.
            bool oldValue = dataIsValid;
            dataIsValid = false;
            bool receiverIsValid = this.SelectedReceiver != null;
            bool genderIsSelected = !this.SelectedGender.Equals(char.MinValue);
            // When instructions are mandatory this dereferences additionalInstructionsViewModel,
            // so it must be set by initialization before validation runs.
            bool instructionsValid = !additionalInstructionsAreMandatory || !string.IsNullOrWhiteSpace(this.additionalInstructionsViewModel.SelectedValue);

            // data is valid, if order state is editable (new), all mandatory fields set and order files are uploaded
            if (this.currentOrder.State == OrderState.Editable)
            {
                // All five conditions must hold; a missing patient id alone keeps the order
                // incomplete.
                dataIsValid = receiverIsValid && genderIsSelected && orderUploaded && instructionsValid && !PatientIdInputNeeded;

                // set state from step menu depending on data validation
                if (oldValue != dataIsValid)
                {
                    await this.requestStateMachineActionAsync(dataIsValid ? StateMachineActionRequest.DataComplete : StateMachineActionRequest.DataIncomplete, null);
                }
            }
        }

        /// <inheritdoc/>
        public override async Task UpdateOrderAsync()
        {
            // Ortho orders do not need a return time, so the requirement is dropped before the
            // base update validates and saves.
            this.deliveryDateTimeViewModel.ReturnTimeMandatory = false;
            await base.UpdateOrderAsync();
        }
    }
}
