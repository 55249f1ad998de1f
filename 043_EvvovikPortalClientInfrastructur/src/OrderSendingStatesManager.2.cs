/*
 * Runs an order-sending workflow as a state machine. It builds a transition table that links the
 * order list, restoration data, order data, cart, submit, check, work ticket and exit states, then
 * moves between those states in response to step-menu clicks and action requests. Around each move
 * it enables or disables step-menu buttons through the hub and shows or hides a waiting indicator
 * on itself and on both view models. StartAsync must run first: it builds the table, enters the
 * start state and takes an incoming order either as the current order or as the source of a dental
 * case file. That file is uploaded under a retry policy, and the outcome is reported to the hub.
 * The shared fields exitRequested, createdOrder and uploadLockObject connect the cancel, close and
 * upload paths.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Polly;
using Polly.Retry;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.CommunicationHub;
using Evvovik.PortalClient.Domain.GoogleAnalytics;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Event;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.NavigationService.Views;
using SiCommonPortalInterface;

namespace Evvovik.PortalClient.InfrastructureService
{
    /// <summary>
    /// Subclasses supply the order list view model, order creation, the case-file upload entry
    /// point and several transition handlers. BuildTransitionsTable binds those handlers to
    /// transitions, so each one runs as the entry action of its target state.
    /// </summary>
    public abstract class OrderSendingStatesManager : StateMachine.StatesManager
    {
        /// <summary>
        /// In StartAsync this lock makes the check of the current order's case file and its
        /// assignment one step. A second caller therefore finds the file already set and does not
        /// start another upload.
        /// </summary>
        protected readonly object uploadLockObject = new object();
        protected const uint maxDentalCaseFileSize = 2147483648;
        protected ContentControl cerecConnectOrderListView;
        /// <summary>
        /// Set to true when the user confirms cancelling an initial order and when onExitAsync
        /// runs. StartAsync reads it and does not start a case-file upload once exit has begun.
        /// </summary>
        protected bool exitRequested;
        /// <summary>
        /// The order that StartAsync adopted when no current order existed. closePortalClientAsync
        /// asks before closing unless this is null or its upload state is Uploaded.
        /// </summary>
        protected Order createdOrder;
        /// <summary>
        /// Read once in the constructor. When true, currentOrder_PropertyChanged shows upload
        /// progress whatever the active state is.
        /// </summary>
        private readonly bool isInLab;

        protected OrderSendingStatesManager(IRuntimeData runtimeData, 
            IMessageHandler messageHandler,
            IPortalClientData portalClientData,
            IUnityContainer container,
            IPortalManagerHub portalManagerHub)
            : base(runtimeData, messageHandler,portalClientData, container, portalManagerHub)
        {      
            // Cached here, so a later change to RuntimeData.ClientType does not affect the
            // upload-progress rule.
            isInLab = runtimeData.ClientType == PortalClientType.InLab;

            PortalClientResourceManager.SetMessageHandler(messageHandler);
    
            // While a login is in progress, the handler disables the login controls and shows
            // their waiting indicator.
            LogInStateChanged += onlogInStateChanged;

        }


        /// <summary>
        /// Detaches the handler attached in the constructor. A finalizer runs only when the garbage
        /// collector finalizes the instance, so nothing guarantees when the detach happens.
        /// </summary>
        ~OrderSendingStatesManager()
        {
            LogInStateChanged -= onlogInStateChanged;
        }

        protected abstract IOrderListViewModel orderListViewModel { get; set; }

        /// <summary>
        /// Created lazily by onCreateOrderDataAsync or onEditOrderDataAsync and then reused, so its
        /// state carries over between transitions. Until one of them has run it may be null, which
        /// is why the indicator methods use null-conditional calls.
        /// </summary>
        protected virtual IOrderDataViewModel orderDataViewModel { get; set; }

        protected abstract Task createOrderAsync(Order order);

        /// <summary>
        /// This and the abstract handlers below are wired into transitions by
        /// BuildTransitionsTable. The state machine calls them when the matching request arrives in
        /// their source state.
        /// </summary>
        protected abstract Task onAddToCartAsync(object sender,
            StateMachine.StateEventArgs args);

        protected abstract Task onAddToCartAndSubmitAsync(object sender,
            StateMachine.StateEventArgs args);

        protected abstract Task onCheckOrder(object sender, StateMachine.StateEventArgs eventArgs);

        protected abstract Task onCreateRestorationData(object sender,StateMachine.StateEventArgs eventArgs);

        protected abstract Task onOrderListAsync(object sender,StateMachine.StateEventArgs eventArgs);

        /// <summary>
        /// StartAsync calls this while holding uploadLockObject, so the implementation runs inside
        /// that lock.
        /// </summary>
        protected abstract void uploadDentalCaseFile(Order currentOrder);



        /// <summary>
        /// Only the first call sets up the machine and returns true; later calls just log. The
        /// order handling at the end runs on every call, so a later call can still deliver a dental
        /// case file for the order already in progress.
        /// </summary>
        public override async Task<bool> StartAsync(LoginData loginData,Order order,object additionalInformation)
        {
            var result = false;
            // started is only set after the start transition has completed. If GoToStateStartAsync
            // throws, started stays false and the next call builds the table again.
            if (!started)
            {
                // The indicator is shown only if it is not already visible, to avoid stacking a
                // second one. The hub gets its own indicator with the logout-is-running text.
                if (!isWaitingIndicatorVisible)
                {
                    showWaitingIndicator();
                    portalManagerHub.ShowWaitingIndicator(PortalClientResourceManager.Instance.
                        GetResourceString(PortalClientResourceManager.SiEStringResource.MessageLogoutIsRunning));
                }

                // BuildTransitionsTable clears and refills Transitions and returns OrderListState.
                // That state becomes active before the start transition is requested.
                ActiveState = BuildTransitionsTable();

                await GoToStateStartAsync();
                hideWaitingIndicator();
                portalManagerHub.HideWaitingIndicator();
                // The show-order function stays disabled while this workflow is running. Returning
                // to the order list or exiting enables it again with true.
                await portalManagerHub.CallEnableShowOrderAsync(false);
                started = true;

                result = true;
            }
            else
            {
                MessageHandler.LogDebug("Start called again in OrderSendingStatesManager");
            }

            if (order != null)
            {
                // With no current order yet, the incoming order becomes the current one and is
                // recorded as createdOrder. The subscription lets upload-progress changes reach
                // the dock icon.
                if (RuntimeData.CurrentOrder == null)
                {
                    order.PropertyChanged += currentOrder_PropertyChanged;
                    createdOrder = order;
                    RuntimeData.CurrentOrder = order;
                    // Logs the order, each of its restorations and each element of each
                    // restoration, one entry per item.
                    MessageHandler.LogInfoFormat("Received order: {0}", LogHelper.Args(order), null);
                    foreach (var restoration in order.Restorations)
                    {
                        MessageHandler.LogInfoFormat("Restoration: {0}", LogHelper.Args(restoration), null);
                        foreach (var restorationElement in restoration.RestorationElements)
                        {
                            MessageHandler.LogInfoFormat("RestorationElement: {0}",
                                LogHelper.Args(restorationElement), null);
                        }
                    }
                }
                else
                {
                  
                    // A current order already exists here. The incoming order only contributes its
                    // dental case file; everything else on it is ignored.
                    lock (uploadLockObject)
                    {
                     
                        // Only a non-blank LocalFileName counts as a delivered file; an empty or
                        // whitespace name leaves the current order untouched.
                        if (!string.IsNullOrWhiteSpace(order.DentalCaseFile.LocalFileName))
                        {
                            MessageHandler.LogDebugFormat("Start - dental case file received: {0}",
                                LogHelper.Args(order.DentalCaseFile.LocalFileName));
                          // The first file wins. If the current order already has a local file
                          // name, the incoming file is dropped.
                          if (string.IsNullOrWhiteSpace(RuntimeData.CurrentOrder.DentalCaseFile.LocalFileName))
                            {
                                  RuntimeData.CurrentOrder.DentalCaseFile = order.DentalCaseFile;
                                // The file is stored on the current order in any case. The upload
                                // starts only when the order's Uid is not Guid.Empty and no exit
                                // has been requested. Otherwise the file just waits on the order.
                                if (!RuntimeData.CurrentOrder.Uid.Equals(Guid.Empty) && !exitRequested)
                                {
                                    MessageHandler.LogDebug(
                                        $"Start - uploading dental case file for order {RuntimeData.CurrentOrder.Uid}");
                                    uploadDentalCaseFile(RuntimeData.CurrentOrder);
                                }
                            }
                        }
                    }
                }
            }


            // true only when this call performed the start. A repeated call returns false even if
            // it attached a case file.
            return result;
        }

        /// <summary>
        /// Maps each step-menu function to its transition or dialog. Buttons are typically disabled
        /// before a transition and re-enabled for the page that follows. A KeyNotFoundException
        /// from any branch is logged at info level and swallowed, so the caller sees no error; the
        /// log text treats it as a transition that is not in the table.
        /// </summary>
        public override async Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
        {
            try
            {
                switch (itemFunction)
                {
                    case SiEPortalStepMenuItemFunction.CancelCreateOrder:

                        // Only an order still in OrderState.Initial gets the confirmation prompt.
                        // In any other state the cancel exits straight away without asking.
                        if (RuntimeData.CurrentOrder.State == OrderState.Initial)
                        {
                            var result = MessageHandler.ShowYesNoMessageBox(
                                PortalClientResourceManager.Instance.GetResourceString(
                                    PortalClientResourceManager.SiEStringResource.TitlePromptClose),
                                PortalClientResourceManager.Instance.GetResourceString(
                                    PortalClientResourceManager.SiEStringResource.MessageCancelOrder));
                            if (result)
                            {
                                // Set before uploads are cancelled, so a StartAsync call arriving
                                // meanwhile will not start a new case-file upload.
                                exitRequested = true;
                                // ToList takes a snapshot of the uploads that are running at this
                                // moment, so cancelUploads works on a fixed list even if the
                                // dictionary changes while cancelling.
                                var ongoingUploads = RuntimeData.OrderUploadInfoDictionary.Values.Where(
                                        ui => ui.UploadState == FileState.Uploading)
                                    .ToList();
                                cancelUploads(ongoingUploads);
                                // The order status is finalized before the exit transition.
                                // onExitAsync sends FINALIZED again as part of its own teardown.
                                portalManagerHub.CallChangeOrderStatus(OrderStatus.FINALIZED);

                                await GoToStateExitAsync();
                                return;
                                
                            }
                            else
                            {
                              
                                // The user chose not to cancel. The cancel item is re-enabled,
                                // then the next button that belongs to the page currently shown.
                                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CancelCreateOrder, true, false,true,
                                    false, false, false, false);

                                if (ActiveState == CreateRestorationDataState)
                                {
                                 
                                    // On the restoration page, its own next button is enabled. The
                                    // order-data page instead re-enables its next button and
                                    // re-runs validation on the order data view model.
                                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.NextCreateRestorationDataPage
                                        , true, true, true, false, false, false, true);
                                }
                                else
                                {
                                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.NextCreateOrderDataPage,
                                        true, true, true);
                                    await orderDataViewModel.ValidateOrderDataAsync();
                                }
                            }
                        }
                        else
                        {
                            await GoToStateExitAsync();
                            return;

                        }

                        break;

                    case SiEPortalStepMenuItemFunction.NextCreateOrderDataPage:

                        showWaitingIndicator();
                        // The step menu is disabled before the page change and enabled again after
                        // it. If neither state matches below, the user sees only a brief disable
                        // and re-enable.
                        editRestaurationDataEnableStepmenu(false);

                        // States are compared by their ToString text rather than by reference, so
                        // any state object whose text matches counts as the same page.
                        if (ActiveState.ToString().Equals(EditRestorationDataState.ToString()))
                        {
                            // From editing restoration data the next page is the edit variant of
                            // order data; from creating restoration data it is the create variant.
                            // Both receive the current order.
                            await
                                GoToStateEditOrderDataAsync(RuntimeData.CurrentOrder);
                        }
                        else if (ActiveState.ToString().Equals(CreateRestorationDataState.ToString()))
                        {
                            await
                                GoToStateCreateOrderDataAsync(RuntimeData.CurrentOrder);
                        }

                        editRestaurationDataEnableStepmenu(true);

                        hideWaitingIndicator();

                        break;

                    // Saves the order through the view model before returning to the order list
                    // with show-order enabled again.
                    case SiEPortalStepMenuItemFunction.PresetSettings:
                        showWaitingIndicator();
                        await orderDataViewModel.UpdateOrderAsync();
                        await portalManagerHub.CallEnableShowOrderAsync(true);
                        await GoToStateOrderlistAsync();
                        hideWaitingIndicator();

                        break;

                    case SiEPortalStepMenuItemFunction.UploadOrderToCart:

                        showWaitingIndicator();

                        // The first flag of UploadOrderToCart, SubmitOrderRequest and the three
                        // page buttons, which editRestaurationDataEnableStepmenu also uses for
                        // enabling, is cleared first. This keeps the buttons from being clicked
                        // again while the order is saved and moved to the cart.
                        portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.UploadOrderToCart, false, false, true,
                            false, false, false, false);

                        portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.SubmitOrderRequest, false, false,
                            true, false, false, false, false);

                        portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.NextCreateOrderDataPage,
                            false, false, true, false, false, false, false);

                        portalManagerHub.UpdateStepMenuItem(
                            SiEPortalStepMenuItemFunction.NextCreateRestorationDataPage, false, false, true, false, false, false, false);

                        portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CancelEditOrderDataPage, false,
                            false, true, false, false, false, false);

                        // The order is saved before the case is closed and finalized, so the cart
                        // receives the latest data.
                        await orderDataViewModel.UpdateOrderAsync();

                        portalManagerHub.CallCloseCase();
                        portalManagerHub.CallChangeOrderStatus(OrderStatus.FINALIZED);
                        await GoToStateAddToCartAsync(RuntimeData.CurrentOrder);
                        hideWaitingIndicator();

                        // The restoration next button and the edit-cancel button are re-enabled
                        // only if the machine actually ended in the order list. Otherwise they
                        // stay as they were set above.
                        if (GetCurrentState() == States.OrderListState)
                        {
                            portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.NextCreateRestorationDataPage,
                                true, false, true, false, false, false, true);
                            portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CancelEditOrderDataPage, true,
                                false, true, false, false, false, false);
                        }

                        break;

                    // Same sequence as adding to the cart, except that the current order goes to
                    // the submit-cart state as a one-element list.
                    case SiEPortalStepMenuItemFunction.SubmitOrderRequest:

                        showWaitingIndicator();

                        portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.UploadOrderToCart, false, false,
                            true, false, false, false, false);
                        portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.SubmitOrderRequest, false, false,
                            true, false, false, false, false);

                        portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.NextCreateOrderDataPage, false,
                            false, true, false, false, false, false);

                        portalManagerHub.UpdateStepMenuItem(
                            SiEPortalStepMenuItemFunction.NextCreateRestorationDataPage, false, false, true, false, false, false, false);

                        portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CancelEditOrderDataPage, false,
                            false, true, false, false, false, false);

                        await orderDataViewModel.UpdateOrderAsync();
                        portalManagerHub.CallCloseCase();

                        portalManagerHub.CallChangeOrderStatus(OrderStatus.FINALIZED);

                        await GoToStateSubmitCartAsync(new List<Order>() {RuntimeData.CurrentOrder});

                        hideWaitingIndicator();

                        if (GetCurrentState() == States.OrderListState)
                        {
                            portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.NextCreateRestorationDataPage,
                                true, false, true, false, false, false, true);
                            portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CancelEditOrderDataPage, true,
                                false, true, false, false, false, false);
                        }

                        break;
                    // Leaves the page for the order list without saving.
                    case SiEPortalStepMenuItemFunction.CancelCreateOrderDataPage:
                        showWaitingIndicator();
                 
                        await portalManagerHub.CallEnableShowOrderAsync(true);
                        await GoToStateOrderlistAsync();
                        hideWaitingIndicator();
                        break;
                    case SiEPortalStepMenuItemFunction.CancelEditOrderDataPage:
                        {
                            showWaitingIndicator();
                            // Unsaved changes are handled only on the edit-order-data page. From
                            // any other state the code goes straight back to the list.
                            if (ActiveState == EditOrderDataState)
                            {
                                // The returned flag comes from the view model's exit handling;
                                // only when it is false is the order reloaded below.
                                var modalCancel = await orderDataViewModel.HandlePossibleChangesOnExitAsync();
                                if (orderDataViewModel.HasPendingChanges)
                                {
                                    if (!modalCancel)
                                    {
                                        // The order is reloaded in its newest version. If the
                                        // list's created order has the same Uid, the list takes
                                        // this fresh instance so it does not keep showing a stale
                                        // copy.
                                        var currentOrder = await orderDataViewModel.SetCurrentOrderToNewestVersion();
                                        if (currentOrder.Uid == orderListViewModel.CreatedOrder?.Uid)
                                        {
                                            orderListViewModel.CreatedOrder = currentOrder;
                                        }
                                    }

                                    // Runs whenever changes were pending, whether or not the order
                                    // was reloaded, so the view model's properties match the order
                                    // it holds.
                                    await orderDataViewModel.InitializePropertiesAsync();
                                }
                            }

                            await portalManagerHub.CallEnableShowOrderAsync(true);
                            await GoToStateOrderlistAsync();
                            hideWaitingIndicator();
                        }
                        break;
                    default:
                        // Unknown functions are only logged; no state change happens.
                        MessageHandler.LogWarn($"{itemFunction} not in range");
                        break;
                }
            }
            catch (KeyNotFoundException e)
            {
                MessageHandler.LogInfo("wrong Transition called");
            }
        }


        /// <summary>
        /// Handles requests raised by views and view models. arg is read as an Order, which becomes
        /// null when arg is of any other type. Requests that need an order throw
        /// ArgumentNullException whenever the cast fails, even for a non-null argument of the wrong
        /// type.
        /// </summary>
        public override async Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null)
        {
            var order = arg as Order;

            switch (actionRequest)
            {

                case StateMachineActionRequest.CheckLoginUid:
                    await GoToStateLoginAsync(false);
                    break;
                case StateMachineActionRequest.LogoutPortalAndCloseRequest:
                    showWaitingIndicator();

                        // SingleOrDefault expects at most one dental case file upload in the
                        // Uploading state. Two or more would throw InvalidOperationException here.
                        var currentDentalCaseFileUpload = RuntimeData.OrderUploadInfoDictionary.Values
                       .SingleOrDefault(ui => ui.UploadState == FileState.Uploading && ui.DentalCaseFileUploadInfo != null);

                    // Without a running case-file upload, logout and close happen at once. With
                    // one, the user is asked first; on No nothing happens and the workflow
                    // continues.
                    if (currentDentalCaseFileUpload == null )
                    {
                        await logoutPortalAndClose();
                    }
                    else
                    {

                        if (MessageHandler.ShowYesNoMessageBox(String.Empty,
                            PortalClientResourceManager.Instance.GetResourceString(
                                PortalClientResourceManager.SiEStringResource.MessageStopUpload)))
                        {
                            await logoutPortalAndClose();
                            // The upload is cancelled only after logout and close have been
                            // awaited.
                            cancelCaseFileUpload(currentDentalCaseFileUpload.DentalCaseFileUploadInfo);             
                        }

                    }

                    // Reached on every path of this branch, including a declined prompt, so the
                    // indicator shown above is always hidden again.
                    hideWaitingIndicator();

                    break;
                case StateMachineActionRequest.ExitOrderSendingRequest:
                    await GoToStateExitAsync();
                    break;
                    
                case StateMachineActionRequest.WarnCreateOrderRequested:

                    // This pair of requests toggles the first flag of UploadOrderToCart.
                    // NextCreateOrderDataPage is updated as well, with its second flag passed as
                    // null.
                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.NextCreateOrderDataPage,
                        true, null, true, false, false, false, true);
                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.UploadOrderToCart, true, false,true,
                        false, false, false, false);

                    break;
                case StateMachineActionRequest.WarnNoCreateOrderRequested:
                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.NextCreateOrderDataPage,
                        true, null, true,false,false,false,false);
                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.UploadOrderToCart, false, false,true,
                        false, false, false, false);

                    break;
                case StateMachineActionRequest.Warnc7BitStringRequested:
                    // This pair toggles only the first flag of SubmitOrderRequest; the last flag
                    // is passed as null in both.
                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.SubmitOrderRequest, true, false, true,false,false,false,null);


                    break;
                case StateMachineActionRequest.WarnNoc7BitStringRequested:
                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.SubmitOrderRequest, false, false, true,false,false,false,null);

                    break;
                case StateMachineActionRequest.OpenOrderInChat:
                    if (order != null)
                    {
                        // Only the base indicator is shown here, and it is not hidden in this
                        // method. Hiding is left to whatever follows the chat call.
                        base.showWaitingIndicator();
                        await portalManagerHub.CallShowOrderAsync(
                            order,
                            PortalClientType.Chat);
                    }
                    else
                    {
                        MessageHandler.LogWarn(
                            "StateMachineActionRequest.OpenOrderInChat - arg is null");
                        throw new ArgumentNullException("arg");
                    }

                    break;
                case StateMachineActionRequest.EditOrderSelected:
                    if (order != null)
                    {
                        showWaitingIndicator();
                        await GoToStateEditRestorationDataAsync(order);
                        hideWaitingIndicator();
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.EditOrderSelected - arg is null");
                        throw new ArgumentNullException("arg");
                    }

                    break;
                case StateMachineActionRequest.ShowCompleteEditOrderItemRequested:
                    if (order != null)
                    {
                        showWaitingIndicator();
                        await GoToStateCheckOrderAsync(order);
                        hideWaitingIndicator();
                    }
                    else
                    {
                        MessageHandler.LogWarn(
                            "StateMachineActionRequest.EditOrderSelected - arg is null");
                        throw new ArgumentNullException("arg");
                    }

                    break;
                case StateMachineActionRequest.SubmitCartRequest:
                    // The type check fails for null as well as for other types, so both throw
                    // ArgumentException.
                    if (arg is List<Order>)
                    {
                        await GoToStateSubmitCartAsync(arg as List<Order>);
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.SubmitCartRequest - arg is null");
                        throw new ArgumentException("arg");
                    }

                    break;
                case StateMachineActionRequest.CancelAddToCartRequested:
                    // Closing the modal window fires the Closed handler attached in onSubmitCart,
                    // which moves the machine back to the order list.
                    if (modalWindow.IsVisible)
                    {
                        modalWindow.Close();
                    }
                    break;
                case StateMachineActionRequest.CancelSubmitCartRequested:
                    if (modalWindow.IsVisible)
                    {
                        modalWindow.Close();
                    }
                    break;
                case StateMachineActionRequest.ShowWorkticketRequested:
                    if (order != null)
                    {
                        showWaitingIndicator();
                        await GoToStateViewWorkticketAsync(order);
                        hideWaitingIndicator();
                    }
                    else
                    {
                        MessageHandler.LogWarn(
                            "StateMachineActionRequest.ShowWorkticketRequested - arg is null");
                        throw new ArgumentNullException("arg");
                    }

                    break;
                case StateMachineActionRequest.SubmitCartAsyncStarted:

                    // The started and finished request pairs below flip the first flag of specific
                    // buttons while a cart operation runs. Flags passed as null are left to the
                    // hub.
                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CancelEditOrderDataPage, true,
                        null, null, null, null, null, false);
                    portalManagerHub.UpdateStepMenuItem(
                        SiEPortalStepMenuItemFunction.NextCreateOrderDataPage, true, null, true, false, false, false, null);

                    break;
                case StateMachineActionRequest.SubmitCartAsyncFinished:

                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CancelEditOrderDataPage, false,
                        null, null, null, null, null, false);
                    portalManagerHub.UpdateStepMenuItem(
                        SiEPortalStepMenuItemFunction.NextCreateOrderDataPage, true, null, true, false, false, false, null);

                    break;
                case StateMachineActionRequest.AddToCartAsyncStarted:

                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.NextCreateRestorationDataPage, true,
                        null, null, null, null, null, true);
                    portalManagerHub.UpdateStepMenuItem(
                        SiEPortalStepMenuItemFunction.NextCreateOrderDataPage, null, null, null, null, null, null, true);

                    break;
                case StateMachineActionRequest.AddToCartAsyncFinished:

                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.NextCreateRestorationDataPage, false,
                        null, null, null, null, null, true);
                    portalManagerHub.UpdateStepMenuItem(
                        SiEPortalStepMenuItemFunction.NextCreateOrderDataPage, null, null, null, null, null, null, false);

                    break;
                // Cancels the order's case-file upload and drops its entry from the upload
                // dictionary. An argument that is not an Order is silently ignored.
                case StateMachineActionRequest.UploadOrderCancelRequested:
                    if (order != null)
                    {
                        cancelCaseFileUpload(order.OrderUploadInfo.DentalCaseFileUploadInfo);
                    RuntimeData.OrderUploadInfoDictionary.Remove(order.Uid);

                    
                    }
             
                    break;

                default:
                    // Every request not listed above is rejected with an exception naming the
                    // parameter.
                    throw new ArgumentOutOfRangeException(
                        $"{nameof(actionRequest)}");
            }

        }

        /// <summary>
        /// The indicator is fanned out to both view models. The null-conditional calls skip a view
        /// model that has not been created yet.
        /// </summary>
        protected override void showWaitingIndicator()
        {
            base.showWaitingIndicator();

            orderDataViewModel?.ShowWaitingIndicator();
            orderListViewModel?.ShowWaitingIndicator();
        }

        protected override void hideWaitingIndicator()
        {
            base.hideWaitingIndicator();
            orderDataViewModel?.HideWaitingIndicator();
            orderListViewModel?.HideWaitingIndicator();
        }

        protected override async Task closePortalClientAsync()
        {

            // Closing goes ahead without asking when no order was created here or after the upload
            // has finished. Any other upload state asks the user first.
            if (createdOrder == null || createdOrder.OrderUploadInfo.UploadState == FileState.Uploaded)
            {
                await base.closePortalClientAsync();
            }
            else
            {
                // The variable holds the stop-upload text, which is shown under the close title.
                // On No the portal stays open.
                var noUploadInProcessContent = PortalClientResourceManager.Instance.GetResourceString(
                    PortalClientResourceManager.SiEStringResource.MessageStopUpload);
                var result = MessageHandler.ShowYesNoMessageBox(
                    PortalClientResourceManager.Instance.GetResourceString(
                        PortalClientResourceManager.SiEStringResource.TitlePromptClose),
                            noUploadInProcessContent);

                if (result)
                {
                    await base.closePortalClientAsync();
                }
            }
        }

        /// <summary>
        /// Reacts only to changes of OrderUploadInfo. Progress is shown while creating restoration
        /// or order data, or in any state for an InLab client. It always shows
        /// RuntimeData.CurrentOrder, not the sender.
        /// </summary>
        protected void currentOrder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("OrderUploadInfo"))
            {
                if (ActiveState.Equals(CreateRestorationDataState) ||
                    ActiveState.Equals(CreateOrderDataState) || isInLab)
                {
                    showUploadProgressInDockIcon(RuntimeData.CurrentOrder);
                }
            }
        }

        /// <summary>
        /// Entry action for the create-order-data page. Cart and submit are disabled, the view
        /// model is created if needed, and it gets the order or, if the order is unchanged, a fresh
        /// validation. A new view bound to the view model then replaces the page content.
        /// </summary>
        protected virtual async Task onCreateOrderDataAsync(object sender,StateMachine.StateEventArgs args)
        {
            portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.UploadOrderToCart, false, false,
               true, false, false, false, false);
            portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.SubmitOrderRequest, false, false, true,
                false, false, false, false);

            if (orderDataViewModel == null)
            {
                orderDataViewModel =
                    getViewModel<IOrderDataViewModel>();
            }

            var currentOrder = args.Parameter as Order;
            // The comparison is by reference. For the same order instance, the data is only
            // validated again, and the anonymization below is not repeated.
            if (orderDataViewModel.CurrentOrder != currentOrder)
            {
                if (currentOrder != null)
                {
                    // A copy of an existing order stays anonymized if the original was, or if the
                    // company anonymizes by default. For example, original false and default true
                    // gives true; original true and default false also gives true; both false
                    // gives false.
                    if (currentOrder.OriginalOrderUid.HasValue)
                    {
                        // The original order is fetched just to read its patient's anonymization
                        // flag.
                        var originalOrder = await getOrderAsync(currentOrder.OriginalOrderUid.Value);
                        currentOrder.Patient.IsAnonymized = originalOrder.Patient.IsAnonymized ||
                                                            RuntimeData.User.Company.AnonymizePatientByDefault;
                    }
                    else
                    {
                        if (currentOrder != null)
                            currentOrder.Patient.IsAnonymized = RuntimeData.User.Company.AnonymizePatientByDefault;
                    }
                }
                // Also called when the parameter is not an Order, in which case null is passed to
                // the view model.
                await orderDataViewModel.SetOrderAsync(currentOrder);
            }
            else
            {
                await orderDataViewModel.ValidateOrderDataAsync();
            }

            var orderDataView = getEnterOrderDataView();
            orderDataView.DataContext = orderDataViewModel;
            // Each entry attaches a new handler to the view returned by getEnterOrderDataView.
            // When the view goes from visible to hidden, pending file downloads in the view model
            // are cancelled. The null checks guard the unboxing casts.
            orderDataView.IsVisibleChanged +=
                (object view, DependencyPropertyChangedEventArgs e) =>
            {
                if (e.OldValue != null &&
                    e.NewValue != null)

                {

                    var wasVisible = (bool)e.OldValue;

                    if (wasVisible && !((bool)e.NewValue))

                    {

                        orderDataViewModel.CancelFileDownloads();
                    }
                }

            }
                ;
            // Whatever page was hosted before is removed, so only this view remains.
            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(orderDataView);

            AnalyticsHelper.TrackView("CreateOrderData");
        }

        protected virtual async Task onEditOrderDataAsync(object sender,
           StateMachine.StateEventArgs args)
        {
            // Unlike the create path, the view is placed and bound before the order is set. No
            // anonymization and no step-menu changes happen here.
            var orderDataView = getEnterOrderDataView();
            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(orderDataView);
            if (orderDataViewModel == null)
            {
                orderDataViewModel =
                     getViewModel<IOrderDataViewModel>();
            }
            orderDataView.DataContext = orderDataViewModel;
            // The parameter is passed as given; if it is not an Order, the view model receives
            // null.
            await orderDataViewModel.SetOrderAsync(args.Parameter as Order);

      
        
            // Same rule as on the create page: hiding the view cancels the view model's file
            // downloads.
            orderDataView.IsVisibleChanged +=
                (object view, DependencyPropertyChangedEventArgs e) =>
                {
                    if (e.OldValue != null &&
                        e.NewValue != null)

                    {
                  
                        var wasVisible = (bool)e.OldValue;

                        if (wasVisible && !((bool)e.NewValue))

                        {

                            orderDataViewModel.CancelFileDownloads();   
                        }
                    }

                }
                ;

            AnalyticsHelper.TrackView("EditOrderData");
        }

        /// <summary>
        /// Entry action for editing restoration data. It disables show-order, makes the parameter
        /// the current order and shows the restoration view. It rebuilds the step menu unless it is
        /// returning from the edit-order-data page.
        /// </summary>
        protected virtual async Task onEditRestorationDataAsync(object sender,
            StateMachine.StateEventArgs eventArgs)
        {
            var editRestorationDataViewModel =
                getViewModel<IRestorationDataViewModel>();
            await portalManagerHub.CallEnableShowOrderAsync(false);
            // The current order is replaced by the parameter, which is null if the parameter is
            // not an Order.
            RuntimeData.CurrentOrder = eventArgs.Parameter as Order;
            editRestorationDataViewModel.SetOrder(eventArgs.Parameter as Order);

            ContentControl restorationDataView;
            restorationDataView = getRestorationDataView();
            // If the factory returns null, the previous content stays in place while the rest of
            // the setup still runs.
            if (restorationDataView != null)
            {
                restorationDataView.DataContext = editRestorationDataViewModel;
                guiContainerClient.Children.Clear();
                guiContainerClient.Children.Add(restorationDataView);
            }


            // Coming back from the edit-order-data page, the existing menu is kept and only two
            // items are adjusted. Any other origin deletes the menu and adds three items again.
            if (eventArgs.LastState != EditOrderDataState)
            {
                portalManagerHub.DeleteStepMenu();

                    portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.CancelEditOrderDataPage,
                    PortalClientResourceManager.Instance.GetResourceString(
                    PortalClientResourceManager.SiEStringResource.
                        ButtonCloseEditRestorationDataPage),
                    PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.
                        ImageBrush_PageLeftImage),
                        "0", true, false, false, false, true);
                portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.NextCreateRestorationDataPage,
                    PortalClientResourceManager.Instance.GetResourceString(
                        PortalClientResourceManager.SiEStringResource.
                            ButtonNextEditRestorationDataPage),
                    PortalClientResourceManager.GetResourceImageBrush(
                        PortalClientResourceManager.SiEImageBrushResource.
                            ImageBrush_PageRightImage),
                    "0", true, true, true,
                    true, false);

                // A confirmable item that offers PresetSettings and CancelCreateOrderDataPage as
                // its two choices. DoStepMenuItemFunctionAsync handles both.
                portalManagerHub.AddConfirmableStepMenuItem(SiEPortalStepMenuItemFunction.NextCreateOrderDataPage,
                    PortalClientResourceManager.Instance.GetResourceString(
                        PortalClientResourceManager.SiEStringResource.ButtonCloseEditOrderDataPage),
                    SiEPortalStepMenuItemFunction.PresetSettings,
                    PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ButtonPresetSettings),
                    SiEPortalStepMenuItemFunction.CancelCreateOrderDataPage,
                    PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ButtonCloseCreateOrderDataPage),
                    PortalClientResourceManager.GetResourceImageBrush(
                        PortalClientResourceManager.SiEImageBrushResource.ImageBrush_PageLeftReset),
                    "0", true, false, true, true, true, false, "", null, false, false, false, true);
            }
            else
            {
                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.NextCreateRestorationDataPage, null,
                    true, null, false, false, false, null);

                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.NextCreateOrderDataPage, null,
                    false, null, false, false, false, null);
            }

            AnalyticsHelper.TrackView("EditRestorationData");
        }

        protected virtual async Task onExitAsync(object sender,
            StateMachine.StateEventArgs args)
        {
            // Raised first, so any StartAsync that arrives during teardown will not start a
            // case-file upload.
            exitRequested = true;
            portalManagerHub.DeleteStepMenu();

            guiContainerClient.Children.Clear();
            portalManagerHub.CallChangeOrderStatus(OrderStatus.FINALIZED);
            await portalManagerHub.CallEnableShowOrderAsync(true);
            // After the menu and content are cleared and the order is finalized, show-order is
            // re-enabled and the portal is asked to close.
            await portalManagerHub.CallClosePortalAsync(true);

        }

        /// <summary>
        /// A synchronous handler, bound with a plain Transition in the table. The dialog is opened
        /// without waiting, and the machine returns to the order list only when the window closes.
        /// </summary>
        protected virtual void onSubmitCart(object sender,
            StateMachine.StateEventArgs eventArgs)
        {
            var submitOrderCartViewModel =
                getViewModel<ISubmitCartViewModel>();

            submitOrderCartViewModel.SetSelectedOrders(eventArgs.Parameter as List<Order>);
            // Purchaser name and both addresses come from RuntimeData.Company at the moment the
            // dialog opens.
            submitOrderCartViewModel.PurchaserCompanyName = RuntimeData.Company.Name;
            submitOrderCartViewModel.PurchaserBillingAddress = RuntimeData.Company.BillingAddress;
            submitOrderCartViewModel.PurchaserShippingAddress = RuntimeData.Company.ShippingAddress;
            submitOrderCartViewModel.RetrieveRememberedLoginData();
            modalWindow = new ModalWindow() { ViewModel = submitOrderCartViewModel };
            modalWindow.Show();

            // Show does not block, so the handler is attached after the window is already open. If
            // orders were submitted, the resulting list is passed on to the order list state;
            // otherwise the list opens with no parameter.
            modalWindow.Closed += async (s, e) =>
            {
                if (submitOrderCartViewModel.OrdersHaveBeenSubmitted)
                {
                    await GoToStateOrderlistAsync(submitOrderCartViewModel.OrderList);
                }
                else
                {
                    await GoToStateOrderlistAsync();
                }

            };
        }

        /// <summary>
        /// These factories are overridable and return a new view on each call. The entry actions
        /// rely on that when they attach a visibility handler to each view.
        /// </summary>
        protected virtual ContentControl getEnterOrderDataView()
        {
          
            return new OrderDataView();
        }

        protected virtual ContentControl getOrderListView()
        {
            ContentControl orderListView;
            // Dentist and InLab clients get the InLab list view; every other client type gets the
            // other list view.
            if (RuntimeData.ClientType == PortalClientType.Dentist || RuntimeData.ClientType == PortalClientType.InLab)
            {
                orderListView = new InLabOrderListView();
            }
            else
            {
                orderListView = new CerecConnectOrderListView();
            }

            return orderListView;
        }

        protected virtual ContentControl getRestorationDataView()
        {
            return new RestorationDataView();
        }

        /// <summary>
        /// Each transition is keyed by a source state and a request code and names its target state
        /// and entry handler. Transitions is cleared first, so calling this again replaces the
        /// table instead of adding duplicates. Every state listed here except the initialized state
        /// can return to StartState on StartCreateOrderRequest.
        /// </summary>
        public override StateMachine.State BuildTransitionsTable()
        {
            Transitions.Clear();
            // create/edit order 

            var initializedToStartTransition = new StateMachine.AsyncTransition(InitializedState,
                new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.StartCreateOrderRequest),
                StartState, onStartAsync);
            Transitions.Add(initializedToStartTransition);

            // From creating restoration data: to order data, to cart, straight to the order list
            // when adding to the cart and submitting, to the order list on cancel, to exit, or
            // back to start.
            var CreateRestorationDataStateToCreateOrderDataState
                =
                new StateMachine.AsyncTransition(CreateRestorationDataState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.EnterOrderDataRequest),
                    CreateOrderDataState, onCreateOrderDataAsync);
            Transitions.Add(CreateRestorationDataStateToCreateOrderDataState);
            var CreateRestorationDataStateToAddToCartState
                =
                new StateMachine.AsyncTransition(CreateRestorationDataState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.AddToCartRequest),
                    AddToCartState, onAddToCartAsync);
            Transitions.Add(CreateRestorationDataStateToAddToCartState);
            // The add-and-submit request goes directly to OrderListState and does not pass through
            // a cart state of its own.
            var CreateRestorationDataStateToAddToCartAndSubmitState
                =
                new StateMachine.AsyncTransition(CreateRestorationDataState,
                    new StateMachine.StateEventArgs(
                        (int)StateMachine.StateMachineActionRequest.AddToCartAndSubmitRequest),
                    OrderListState, onAddToCartAndSubmitAsync);
            Transitions.Add(CreateRestorationDataStateToAddToCartAndSubmitState);
            var CreateRestorationDataStateToOrderListState
                =
                new StateMachine.AsyncTransition(CreateRestorationDataState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.CancelCreateOrderRequest),
                    OrderListState, onOrderListAsync);
            Transitions.Add(CreateRestorationDataStateToOrderListState);
            var fromCreateRestorationDataStateTocloseRequestedState
                =
                new StateMachine.AsyncTransition(CreateRestorationDataState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.ExitOrderSendingRequest),
                    ExitState, onExitAsync);
            Transitions.Add(fromCreateRestorationDataStateTocloseRequestedState);
            var CreateRestorationDataStateToStartState =
                new StateMachine.AsyncTransition(CreateRestorationDataState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.StartCreateOrderRequest),
                    StartState, onStartAsync);
            Transitions.Add(CreateRestorationDataStateToStartState);

            var CreateOrderDataStateToAddToCartState
                =
                new StateMachine.AsyncTransition(CreateOrderDataState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.AddToCartRequest),
                    AddToCartState, onAddToCartAsync);
            Transitions.Add(CreateOrderDataStateToAddToCartState);
            // EditRestorationDataRequest in the create flow leads back to
            // CreateRestorationDataState, not to the edit state.
            var CreateOrderDataStateToEditRestorationDataState
                =
                new StateMachine.AsyncTransition(CreateOrderDataState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.EditRestorationDataRequest),
                    CreateRestorationDataState, onCreateRestorationData);
            Transitions.Add(CreateOrderDataStateToEditRestorationDataState);
            var CreateOrderDataStateToAddToCartAndSubmitState
                =
                new StateMachine.AsyncTransition(CreateOrderDataState,
                    new StateMachine.StateEventArgs(
                        (int)StateMachine.StateMachineActionRequest.AddToCartAndSubmitRequest),
                    OrderListState, onAddToCartAndSubmitAsync);
            Transitions.Add(CreateOrderDataStateToAddToCartAndSubmitState);
            var CreateOrderDataStateToOrderListState
                =
                new StateMachine.AsyncTransition(CreateOrderDataState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.CancelCreateOrderRequest),
                    OrderListState, onOrderListAsync);
            Transitions.Add(CreateOrderDataStateToOrderListState);
            var fromCreateOrderDataStateTocloseRequestedState
                =
                new StateMachine.AsyncTransition(CreateOrderDataState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.ExitOrderSendingRequest),
                    ExitState, onExitAsync);
            Transitions.Add(fromCreateOrderDataStateTocloseRequestedState);
            var CreateOrderDataStateToStartState =
                new StateMachine.AsyncTransition(CreateOrderDataState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.StartCreateOrderRequest),
                    StartState, onStartAsync);
            Transitions.Add(CreateOrderDataStateToStartState);

            // The cart state is left for the order list on AddToCartAsyncFinished.
            // HandleStateMachineActionRequestAsync uses the same request value to update the step
            // menu.
            var AddToCartStateToOrderListState
                =
                new StateMachine.AsyncTransition(AddToCartState,
                    new StateMachine.StateEventArgs
                        ((int)StateMachine.StateMachineActionRequest.AddToCartAsyncFinished), OrderListState,
                    onOrderListAsync);
            Transitions.Add(AddToCartStateToOrderListState);
            var AddToCartStateToStartState =
                new StateMachine.AsyncTransition(AddToCartState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.StartCreateOrderRequest),
                    StartState, onStartAsync);
            Transitions.Add(AddToCartStateToStartState);

            // From editing restoration data the only forward move is EditOrderDataRequest to the
            // edit-order-data page. Cancelling goes to the order list.
            var EditRestorationDataStateToCreateOrderDataState =
                     new StateMachine.AsyncTransition(EditRestorationDataState,
                         new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.EditOrderDataRequest),
                         EditOrderDataState, onEditOrderDataAsync);
            Transitions.Add(EditRestorationDataStateToCreateOrderDataState);

            var EditRestorationDataStateToOrderListState2 =
                new StateMachine.AsyncTransition(EditRestorationDataState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest
                        .CancelEditRestorationDataRequest), OrderListState, onOrderListAsync);
            Transitions.Add(EditRestorationDataStateToOrderListState2);
            var EditRestorationDataStateToStartState =
                new StateMachine.AsyncTransition(EditRestorationDataState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.StartCreateOrderRequest),
                    StartState, onStartAsync);
            Transitions.Add(EditRestorationDataStateToStartState);

            // EditOrderSelected in the edit-order-data state returns to editing restoration data.
            // onEditRestorationDataAsync then keeps the menu because the last state is
            // EditOrderDataState.
            var EditOrderDataStateToEditRestorationDataState =
                    new StateMachine.AsyncTransition(EditOrderDataState,
                        new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.EditOrderSelected),
                        EditRestorationDataState, onEditRestorationDataAsync);
            Transitions.Add(EditOrderDataStateToEditRestorationDataState);

            var EditOrderDataStateToOrderListState =
                new StateMachine.AsyncTransition(EditOrderDataState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest
                        .CancelEditOrderDataRequest), OrderListState, onOrderListAsync);
            Transitions.Add(EditOrderDataStateToOrderListState);
            var EditOrderDataStateToStartState =
                new StateMachine.AsyncTransition(EditOrderDataState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.StartCreateOrderRequest),
                    StartState, onStartAsync);
            Transitions.Add(EditOrderDataStateToStartState);

            // Order List --> Edit

            var OrderListStateToSubmitCartState =
                new StateMachine.Transition(OrderListState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.SubmitCartRequest),
                    SubmitCartState, onSubmitCart);

                 
            // The only synchronous transition in the table, so onSubmitCart must not await.
            Transitions.Add(OrderListStateToSubmitCartState);

            var OrderListStateToEditState =
                new StateMachine.AsyncTransition(OrderListState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.EditOrderSelected),
                    EditRestorationDataState, onEditRestorationDataAsync);
            Transitions.Add(OrderListStateToEditState);
            var OrderListStateToCompleteorderState =
                new StateMachine.AsyncTransition(OrderListState,
                    new StateMachine.StateEventArgs(
                        (int)StateMachine.StateMachineActionRequest.ShowCompleteEditOrderItemRequested),
                    CheckOrderState, onCheckOrder);
            Transitions.Add(OrderListStateToCompleteorderState);
            var OrderListStateToShowWorkticketState =
                new StateMachine.AsyncTransition(OrderListState,
                    new StateMachine.StateEventArgs(
                        (int)StateMachine.StateMachineActionRequest.ShowWorkticketRequested),
                    ViewWorkTicketState, onViewWorkTicketAsync);
            Transitions.Add(OrderListStateToShowWorkticketState);
            // CreateOrderRequest from the list starts the create flow at the restoration data
            // page.
            var OrderListStateToTDeleteState =
                new StateMachine.AsyncTransition(OrderListState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.CreateOrderRequest),
                    CreateRestorationDataState, onCreateRestorationData);
            Transitions.Add(OrderListStateToTDeleteState);
            var OrderListStateToStartState =
                new StateMachine.AsyncTransition(OrderListState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.StartCreateOrderRequest),
                    StartState, onStartAsync);
            Transitions.Add(OrderListStateToStartState);

            //Cart---> send
            var SubmitCartToOrderListState =
                new StateMachine.AsyncTransition(SubmitCartState,
                    new StateMachine.StateEventArgs(
                        (int)StateMachine.StateMachineActionRequest.CancelSubmitCartRequested),
                    OrderListState, onOrderListAsync);
            Transitions.Add(SubmitCartToOrderListState);
            var SubmitCartToStartState =
                new StateMachine.AsyncTransition(SubmitCartState,
                    new StateMachine.StateEventArgs((int)StateMachine.StateMachineActionRequest.StartCreateOrderRequest),
                    StartState, onStartAsync);
            Transitions.Add(SubmitCartToStartState);


            // The order list is the state the machine starts in; StartAsync assigns it to
            // ActiveState.
            return OrderListState;
        }

        /// <summary>
        /// At 100 percent or more, the dock icon shows the finished text with the order number and
        /// no progress value. Below that, it shows the progress and, if the upload info has a
        /// non-blank remaining time, that time formatted through the resource pattern; otherwise an
        /// empty text. For example, progress 42 with a blank remaining time passes 42 and an empty
        /// string.
        /// </summary>
        protected virtual void showUploadProgressInDockIcon(Order order)
        {
            var text = string.Empty;

            if (order.OrderUploadInfo.UploadProgress >= 100)           
            {
                text = $"{PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.PortalUploadFinished)} {order.OrderNumber}";
                portalManagerHub.CallUpdateDockIcon(false, null, text);
            }
            else
            {
                var remainingTime = string.Empty;
                   
                    if (!string.IsNullOrWhiteSpace(order.OrderUploadInfo.RemainingTime))
                    {
                        remainingTime = string.Format(
                            PortalClientResourceManager.Instance.GetResourceString(
                                PortalClientResourceManager.SiEStringResource.RemainingTimePattern),
                            order.OrderUploadInfo.RemainingTime);
                    }

                    portalManagerHub.CallUpdateDockIcon(true, order.OrderUploadInfo.UploadProgress, remainingTime);
            }

        }

        /// <summary>
        /// First registers the dental case file through the file-transfer service, and uploads only
        /// if that succeeds. The upload runs inside the retry policy: the current retry count
        /// travels in the Polly context, and the final result goes to handleUploadResult. An
        /// exception from the registration is reported, and the method then goes on to check the
        /// status.
        /// </summary>
        protected async virtual Task uploadCaseFileAsync(Order currentOrder)
        {
            var fileTransferData =
                   Container.Resolve<IFileTransferData>();
            AddFileResult addFileResult = new AddFileResult();
            try
            {
                addFileResult = await fileTransferData.AddDentalCaseFileAsync(currentOrder);

            }
            catch (Exception e)
            {
                MessageHandler.HandleException(
                e,
               true);
            }
            if (addFileResult.Status == AddFileResultCode.Success)
            {
                try
                {
                    var context = new Context();
                    // The count starts at 0 for the first attempt. The retry policy's onRetry
                    // callback overwrites it, and each attempt reads it through the captured
                    // context.
                    context["retryCount"] = 0;
                    var currentContext = context;

                    var uploadResult = await createUploadRetryPolicy().ExecuteAsync(
                      async (Context result,
                          CancellationToken cancellationToken) =>

                      {

                          int retryCount = Convert.ToInt32(currentContext["retryCount"]);

                          // Progress for the file is reset at the start of every attempt and
                          // tagged with the attempt's retry count.
                          currentOrder.OrderUploadInfo.UpdateProgressForFile(
                          currentOrder.DentalCaseFile.Uid, 0, 0, currentOrder.DentalCaseFile.FileSize, retryCount);

                          if (retryCount>0) //nachdem wir einen retry machen, muss auch addFile und getFile aufgerufen werden
                          {
                              // On a retry, the file registered earlier is looked up by its id. If
                              // the lookup succeeds, the code falls through to a plain upload of
                              // the same file.
                              var statusResult =
                                    await fileTransferData.GetFileAsync(addFileResult.FileId, false);

                              if ((statusResult).Status != GetFileResultCode.Success)
                              {

                                  // The earlier registration is no longer usable, so the file is
                                  // registered again. Failure to register returns a Failure
                                  // result, which the policy treats as retryable.
                                  addFileResult = new AddFileResult();
                                  try
                                  {
                                      addFileResult =
                                   await fileTransferData.AddDentalCaseFileAsync(currentOrder);

                                  }
                                  catch (Exception e)
                                  {
                                      MessageHandler.HandleException(
                                      e,
                                     true);
                                  }

                                  if (addFileResult.Status == AddFileResultCode.Success)
                                  {
                                      var uploadedFile =
                                         await streamingFileTransferData.UploadFileAsync(
                                              currentOrder.DentalCaseFile, currentOrder, cancellationToken,retryCount);

                                      return uploadedFile;
                                  }
                                  else
                                      return new UploadFileResult() { Status = UploadFileResultCode.Failure };
                              }
                          }


                          var uploadedFile2 =
                              await streamingFileTransferData.UploadFileAsync(
                                  currentOrder.DentalCaseFile, currentOrder, cancellationToken,retryCount);


                          return uploadedFile2;

                      },
                      context,
                      currentOrder.DentalCaseFile.CancellationTokenSource.Token);

                    // When the policy runs out of retries on a handled result, ExecuteAsync
                    // returns the last result, so failures also reach handleUploadResult.
                    // Exceptions after the last retry propagate to the catch below instead.
                    await handleUploadResult(currentOrder, uploadResult);
                }
                catch (Exception e)
                {
                    // A TaskCanceledException whose token was actually cancelled is dropped
                    // silently. Any other exception is shown as an error dialog.
                    if (!(e is TaskCanceledException &&
                          (e as TaskCanceledException).CancellationToken.IsCancellationRequested))
                    {
                        MessageHandler.HandleException(
                            e,
                            true,
                            MessageBoxEnums.PortalMessageBoxType.Error,
                            PortalClientResourceManager.SiEStringResource.TitlePromptClose,
                            PortalClientResourceManager.SiEStringResource.TitlePromptInformation);
                    }
                }
            }

        }

        protected virtual AsyncRetryPolicy<UploadFileResult> createUploadRetryPolicy()
        {
            // Retries on Failure, LocalCopyFailed, Timeout, a raw status value of -1 and any
            // exception, with a fixed 10-second wait. With RuntimeData.UploadRetries set to 3,
            // there are up to four attempts with 30 seconds of waiting in total.
            return Policy.HandleResult<UploadFileResult>(r => r.Status == UploadFileResultCode.Failure
                                                                || r.Status == UploadFileResultCode.LocalCopyFailed 
                                                               || (int) r.Status ==-1
                                                               ||r.Status== UploadFileResultCode.Timeout)
                .Or<Exception>()
                .WaitAndRetryAsync(RuntimeData.UploadRetries,
                    t => TimeSpan.FromSeconds(10),
                    (result, time, count, context) =>
                    {
                        // Publishes the retry number, which starts at 1, to the next attempt. That
                        // attempt then takes the branch that checks the earlier registration.
                        context["retryCount"] = count;

                        MessageHandler.LogInfoFormat(
                     "Upload failed, Result: {0}. Retrying for the {1} time.",
                     new object[] { result, count });
                    });
        }

        /// <summary>
        /// Does nothing once the case file's upload has been cancelled. Otherwise it tells the hub
        /// whether the case file arrived; every non-success result is reported with the
        /// upload-cancelled text and passed to the message handler.
        /// </summary>
        protected async Task handleUploadResult(Order currentOrder, UploadFileResult uploadFileResult)
        {
            if (!currentOrder.DentalCaseFile.CancellationTokenSource.IsCancellationRequested)
            {
                const string messageTextUploadCancelled = "MessageTextUploadCancelled";
                var cancelMessage =
                            PortalClientResourceManager.Instance.GetResourceString(
                                PortalClientResourceManager.SiEStringResource.
                                    MessageTextUploadCancelled);

                // A single summary of file, order id and result that goes to the message handler
                // with either failure path.
                var fileData = $"file = {currentOrder.DentalCaseFile} | orderId = {currentOrder.Uid} | result = {uploadFileResult} | ";

                
                switch (uploadFileResult.Status)
                {
                    case UploadFileResultCode.Success:
                    
                        portalManagerHub.CallCaseFileUploaded(true, "");
                        break;
                 
                    // These three statuses share the failed-result handling. Any status not
                    // listed, including the policy's -1 value, goes to the unknown-error handling
                    // in the default branch.
                    case UploadFileResultCode.LocalCopyFailed:
                    case UploadFileResultCode.Failure:
                    case UploadFileResultCode.Timeout:
                   
                            portalManagerHub.CallCaseFileUploaded(false, cancelMessage);

                        await
                            MessageHandler.HandleResultFailedAsync(
                                   PortalClientResourceManager.SiEStringResource.TitlePromptInformation,
                                   PortalClientResourceManager.SiEStringResource.MessageTextUploadCancelled,
                                   messageTextUploadCancelled,
                                   true, false, LogType.Debug,
                                   currentOrder.DentalCaseFile.CancellationTokenSource.IsCancellationRequested,
                                   fileData);
               
                        break;
                    default:

                        portalManagerHub.CallCaseFileUploaded(false, cancelMessage);

                        await
                            MessageHandler.HandleResultUnknownErrorAsync(
                                   PortalClientResourceManager.SiEStringResource.TitlePromptInformation, false,
                                   currentOrder
                                       .DentalCaseFile
                                       .CancellationTokenSource
                                       .IsCancellationRequested, false, fileData);

                        break;

                }
            }
        }

        /// <summary>
        /// Acts only on EntityPropertyChangedEventArgs whose new value is true. The cast of
        /// NewValue to bool throws if the value is of another type.
        /// </summary>
        private void onlogInStateChanged(object sender, PropertyChangedEventArgs e)
        {
            var eventArgs = e as EntityPropertyChangedEventArgs;
            if (eventArgs != null && (bool)eventArgs.NewValue)
            {
                loginViewModel?.EnableControls(false);
                loginViewModel?.ShowWaitingIndicator();
             
            }

        }

        /// <summary>
        /// Sets the first flag of the cancel-edit button and both next buttons to the same value.
        /// It passes null for the second and third flags and fixed values for the rest.
        /// </summary>
        private void editRestaurationDataEnableStepmenu(bool enable)
        {
            portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CancelEditOrderDataPage,
                enable,null, null, false, false, false, false);

            portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.NextCreateRestorationDataPage, enable, null,
                null, false, false, false, true);

            portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.NextCreateOrderDataPage, enable, null, null,
                false, false, false);
        }


    }
}
