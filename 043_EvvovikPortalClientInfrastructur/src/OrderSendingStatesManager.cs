/*
 * Runs a portal client's order-sending workflow as a state machine. It builds a table of
 * transitions between the order list, restoration data, order data, cart, work ticket and exit
 * states, and reacts to step-menu clicks and action requests by firing those transitions and
 * toggling step-menu items through the portal hub. The entry handlers swap the view shown in the
 * client container and bind view models that are created lazily and then kept. StartAsync starts
 * the machine once and adopts an incoming order; if an order is already current, it attaches the
 * incoming dental case file and starts its upload under a shared lock. The upload registers the
 * file, streams it under a Polly retry policy and reports the outcome, while subclasses supply
 * order creation, cart handling, order-list entry and the upload entry point.
 */
namespace Evvovik.PortalClient.InfrastructureService
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Input;
    using Domain;
    using Domain.GoogleAnalytics;
    using Domain.Helper;
    using Domain.Model;
    using Domain.Model.Enum;
    using Domain.Model.Event;
    using Domain.RuntimeData;
    using Domain.RuntimeData.Interface;
    using Domain.StateMachine;
    using Unity;
    using NavigationService.ViewModels.Interfaces;
    using NavigationService.Views;
    using Polly;
    using Polly.Retry;
    using SiCommonPortalInterface;
    using StateMachine;

    /// <summary>
    /// Base for the order-sending managers: derived classes implement the abstract handlers that
    /// this table wires into transitions, and may override the view factories and entry handlers.
    /// </summary>
    public abstract class OrderSendingStatesManager : StatesManager
    {
        /// <summary>
        /// Cached once in the constructor; when true, currentOrder_PropertyChanged shows upload
        /// progress in the dock icon whatever state is active.
        /// </summary>
        private readonly bool isInLab;
        protected const uint maxDentalCaseFileSize = 2147483648;
        protected System.Windows.Controls.ContentControl cerecConnectOrderListView; // from OrderSendingStatesManager.2.cs

        protected System.Windows.Controls.ContentControl purchaserOrderListView;
        /// <summary>
        /// Set when the workflow is being left, either by the cancel dialog or by onExitAsync;
        /// StartAsync checks it so that no new dental case file upload starts after exit has begun.
        /// </summary>
        protected bool exitRequested;
        /// <summary>
        /// The order adopted by the first StartAsync call that arrives while no order is current;
        /// closePortalClientAsync reads its upload state to decide whether to warn before closing.
        /// </summary>
        protected Order createdOrder;
        /// <summary>
        /// Held by StartAsync around its check-then-upload of the dental case file, so two callers
        /// that both see an empty local file name cannot both start an upload.
        /// </summary>
        protected readonly object uploadLockObject = new object();

        /// <summary>
        /// Supplied by the subclass; CancelOrderCreation reads and replaces its CreatedOrder, and
        /// the waiting-indicator overrides forward to it when it is not null.
        /// </summary>
        protected abstract IOrderListViewModel orderListViewModel { get; set; }

        protected abstract Task createOrderAsync(Order order, CancellationToken ct = default(CancellationToken));

        protected abstract Task onAddToCartAsync(object sender, StateEventArgs args);

        protected abstract Task onAddToCartAndSubmitAsync(object sender, StateEventArgs args);

        protected abstract Task onCheckOrder(object sender, StateEventArgs eventArgs);

        protected abstract Task onCreateRestorationData(object sender, StateEventArgs eventArgs);

        protected abstract Task onOrderListAsync(object sender, StateEventArgs eventArgs);

        /// <summary>
        /// Called by StartAsync while uploadLockObject is held, once the current order has a
        /// non-empty Uid and exit has not been requested.
        /// </summary>
        protected abstract void uploadDentalCaseFile(Order currentOrder);

        /// <summary>
        /// Assigned lazily by onCreateOrderDataAsync and onEditOrderDataAsync and then reused.
        /// Several step-menu cases call it without a null check, so they rely on one of those
        /// states having been entered first.
        /// </summary>
        protected virtual IOrderDataViewModel orderDataViewModel { get; set; }

        /// <summary>
        /// Caches whether this client runs in the in-lab mode and hands the message handler to the
        /// resource manager singleton before any resource strings are used.
        /// </summary>
        protected OrderSendingStatesManager(IRuntimeData runtimeData, IMessageHandler messageHandler, IPortalClientData portalClientData, IUnityContainer container, IPortalManagerHub portalManagerHub) : base(runtimeData, messageHandler, portalClientData, container, portalManagerHub)
        {
            this.isInLab = runtimeData.ClientType == PortalClientType.InLab;
            PortalClientResourceManager.SetMessageHandler(messageHandler);
        }

        /// <summary>
        /// Returns true only for the first call, which builds the transition table and runs the
        /// start transition. Later calls return false but still process the order argument: the
        /// first order seen while none is current is adopted, and later orders only contribute
        /// their dental case file.
        /// </summary>
        public override async Task<bool> StartAsync(LoginData loginData, Order order, object additionalInformation)
        {
            var res = false;
            // Start only once an add order states manager 
            if (!this.started)
            {
                // aktivate wait cursor in portal
                if (Mouse.OverrideCursor != Cursors.Wait)
                {
                    // The cursor and the waiting indicator are switched on only if a wait cursor
                    // is not already set, but both are switched off unconditionally once the start
                    // transition completes.
                    this.overrideCursor(true);
                    this.portalManagerHub.ShowWaitingIndicator(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ds_string_OrderList));
                }

                // BuildTransitionsTable returns OrderListState, so the Start event resolves to the
                // OrderListState-to-StartState entry and runs onStartAsync.
                this.ActiveState = this.BuildTransitionsTable();
                await this.GoToStateStartAsync(null);

                // Deactivate wait cursor in portal
                this.overrideCursor(false);
                this.portalManagerHub.HideWaitingIndicator();

                // Showing orders in the portal stays disabled while the workflow is active;
                // onExitAsync and the cancel step-menu cases switch it back on.
                await this.portalManagerHub.CallEnableShowOrderAsync(false);
                this.started = true;
                res = true;
            }
            else
            {
                this.MessageHandler.LogDebug("Start called again in OrderSendingStatesManager");
            }

            if (order != null)
            {
                // Open order from delphi app is called the firstime -> no current order available
                if (this.RuntimeData.CurrentOrder == null)
                {
                    // Subscribing before the order becomes current lets changes to its
                    // OrderUploadInfo drive the dock-icon progress through
                    // currentOrder_PropertyChanged.
                    order.PropertyChanged += this.currentOrder_PropertyChanged;
                    this.createdOrder = order;
                    this.RuntimeData.CurrentOrder = order;

                    this.MessageHandler.LogInfoFormat("Received order: {0}", LogHelper.Args(order));
                    // Logs every restoration and each of its elements, so Restorations and each
                    // RestorationElements collection must be non-null for the order to be
                    // accepted.
                    foreach (var restoration in order.Restorations)
                    {
                        this.MessageHandler.LogInfoFormat("Restoration: {0}", LogHelper.Args(restoration));
                        foreach (var restorationElement in restoration.RestorationElements)
                        {
                            this.MessageHandler.LogInfoFormat("RestorationElement: {0}", LogHelper.Args(restorationElement));
                        }
                    }
                }
                else
                {
                    // enter critical section to avoid race conditions when both processes, from start and from RestorationDataViewModel, are trying to upload the file
                    // first process getting into the critical area takes care of uploading.
                    lock (this.uploadLockObject)
                    {
                        // Example: the incoming order names a local file and the current order's
                        // name is blank, so the whole DentalCaseFile object is moved onto the
                        // current order. If the current order already names a file, the incoming
                        // one is ignored and no second upload starts.
                        if (!string.IsNullOrWhiteSpace(order.DentalCaseFile.LocalFileName))
                        {
                            this.MessageHandler.LogDebugFormat("Start - dental case file received: {0}", LogHelper.Args(order.DentalCaseFile.LocalFileName));
                            if (string.IsNullOrWhiteSpace(this.RuntimeData.CurrentOrder.DentalCaseFile.LocalFileName))
                            {
                                // add all information from order dental case file, set by delphi portal, to the dental case file of the current order
                                this.RuntimeData.CurrentOrder.DentalCaseFile = order.DentalCaseFile;
                                // An empty Uid means the order has no identity yet; the file is
                                // then attached but not uploaded here, and exitRequested blocks
                                // uploads once leaving has begun.
                                if (!this.RuntimeData.CurrentOrder.Uid.Equals(Guid.Empty) && !this.exitRequested)
                                {
                                    this.MessageHandler.LogDebug($"Start - uploading dental case file for order {this.RuntimeData.CurrentOrder.Uid}");
                                    this.uploadDentalCaseFile(this.RuntimeData.CurrentOrder);
                                }
                            }
                        }
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Maps each step-menu item to menu updates and a state transition. A KeyNotFoundException
        /// thrown in any case is only logged, so a transition the table does not define leaves the
        /// state unchanged instead of failing the call.
        /// </summary>
        public override async Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
        {
            try
            {
                switch (itemFunction)
                {
                    case SiEPortalStepMenuItemFunction.CancelOrderDataInput:
                        // Only orders not yet in the cart ask for confirmation before leaving; any
                        // other order state exits at once.
                        if (this.RuntimeData.CurrentOrder.State == OrderState.NotInCart)
                        {
                            if (this.MessageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ds_string_Warning), PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ds_string_ExitOrderCreation)))
                            {
                                // The flag is set before uploads are cancelled so that a
                                // concurrent StartAsync cannot start a fresh upload for the order
                                // being abandoned.
                                this.exitRequested = true;

                                // Collects the pending uploads of every order in the dictionary
                                // into a list before cancelling them, not just the current
                                // order's.
                                var openDenatlCaseFileUploads = this.RuntimeData.OrderUploadInfoDictionary.Values.Where(ui => ui.UploadState == FileState.Pending).ToList();
                                this.cancelUploads(openDenatlCaseFileUploads);

                                this.portalManagerHub.CallChangeOrderStatus(OrderStatus.Exit);
                                await this.GoToStateExitAsync(null);
                            }
                            else
                            {
                                // The user chose to stay, so the cancel item is reset and the item
                                // for the active page is re-enabled; on the order-data page the
                                // data is validated again to refresh its state.
                                this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CancelOrderDataInput, true, false, true, false, false, false, false);
                                if (this.ActiveState == this.CreateRestorationDataState)
                                {
                                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateRestorationData, true, true, true, false, false, false, true);
                                }
                                else
                                {
                                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateOrderData, true, true, true, false, false, false, null);
                                    await this.orderDataViewModel.ValidateOrderDataAsync();
                                }
                            }
                        }
                        else
                        {
                            await this.GoToStateExitAsync(null);
                        }
                        break;

                    case SiEPortalStepMenuItemFunction.CreateOrderData:
                        // The null-conditional call covers the case where no order-data view model
                        // has been created yet.
                        this.orderDataViewModel?.ShowWaitingIndicator();

                        // disable step menu during edit order information from OrderDataViewModel
                        this.editRestaurationDataEnableStepmenu(false);
                        // States are compared by their string form. Edit restoration data moves to
                        // edit order data, create restoration data moves to create order data, and
                        // in any other state no transition happens, although the menu is still
                        // re-enabled below.
                        if (this.ActiveState.ToString().Equals(this.EditRestorationDataState.ToString()))
                        {
                            await this.GoToStateEditOrderDataAsync(this.RuntimeData.CurrentOrder);
                        }
                        else if (this.ActiveState.ToString().Equals(this.CreateRestorationDataState.ToString()))
                        {
                            await this.GoToStateCreateOrderDataAsync(this.RuntimeData.CurrentOrder);
                        }
                        // Re-enabled after the awaited transition so the user cannot trigger a
                        // second navigation while the first is in progress.
                        this.editRestaurationDataEnableStepmenu(true);

                        this.orderDataViewModel?.HideWaitingIndicator(true);
                        break;

                    case SiEPortalStepMenuItemFunction.OpenSelectedDraftOrderDetails:
                        // Pushes the edited order data before returning to the order list and
                        // re-enabling the portal's order display.
                        await this.orderDataViewModel.UpdateOrderAsync();
                        await this.portalManagerHub.CallEnableShowOrderAsync(true);
                        await this.GoToStateOrderlistAsync(null);
                        break;

                    case SiEPortalStepMenuItemFunction.AddToCart:
                        this.orderDataViewModel.ShowWaitingIndicator();
                        // All five items are disabled before the awaited save and transition, so
                        // repeated clicks cannot start a second cart operation.
                        this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.AddToCart, false, false, true, false, false, false, false);
                        this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.SaveAsDraft, false, false, true, false, false, false, false);
                        this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateOrderData, false, false, true, false, false, false, false);
                        this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateRestorationData, false, false, true, false, false, false, false);
                        this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CancelOrderCreation, false, false, true, false, false, false, false);

                        await this.orderDataViewModel.UpdateOrderAsync();
                        // The case is closed and the status set to exit before the transition, so
                        // the portal reflects the finished input even while the cart handler runs.
                        this.portalManagerHub.CallCloseCase();
                        this.portalManagerHub.CallChangeOrderStatus(OrderStatus.Exit);
                        // Only CreateRestorationDataState and CreateOrderDataState define an
                        // AddToCart transition; both lead to AddToCartState through
                        // onAddToCartAsync.
                        await this.GoToStateAddToCartAsync(this.RuntimeData.CurrentOrder);
                        this.orderDataViewModel.HideWaitingIndicator(true);

                        // If the machine ends up waiting for user input after the transition, the
                        // restoration data and cancel items are switched back on, because the user
                        // remains on the input pages.
                        if (this.GetCurrentState() == States.WaitingForUserInput)
                        {
                            // Reconfigure stepmenu (we are in createOrderDataState)
                            this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateRestorationData, true, false, true, false, false, false, true);
                            this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CancelOrderCreation, true, false, true, false, false, false, false);
                        }
                        break;

                    case SiEPortalStepMenuItemFunction.SaveAsDraft:
                        this.orderDataViewModel.ShowWaitingIndicator();
                        this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.AddToCart, false, false, true, false, false, false, false);
                        this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.SaveAsDraft, false, false, true, false, false, false, false);
                        this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateOrderData, false, false, true, false, false, false, false);
                        this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateRestorationData, false, false, true, false, false, false, false);
                        this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CancelOrderCreation, false, false, true, false, false, false, false);

                        await this.orderDataViewModel.UpdateOrderAsync();
                        this.portalManagerHub.CallCloseCase();
                        this.portalManagerHub.CallChangeOrderStatus(OrderStatus.Exit);
                        // From either create state, the SubmitCart event is mapped to
                        // OrderListState through onAddToCartAndSubmitAsync with a single-order
                        // list. Only from OrderListState does it open SubmitCartState through
                        // onSubmitCart.
                        await this.GoToStateSubmitCartAsync(new List<Order> { this.RuntimeData.CurrentOrder });
                        this.orderDataViewModel.HideWaitingIndicator(true);

                        if (this.GetCurrentState() == States.WaitingForUserInput)
                        {
                            // Reconfigure stepmenu (we are in createOrderDataState)
                            this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateRestorationData, true, false, true, false, false, false, true);
                            this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CancelOrderCreation, true, false, true, false, false, false, false);
                        }
                        break;

                    case SiEPortalStepMenuItemFunction.CancelSelectedDraftOrderDetails:
                        await this.portalManagerHub.CallEnableShowOrderAsync(true);
                        await this.GoToStateOrderlistAsync(null);
                        break;

                    case SiEPortalStepMenuItemFunction.CancelOrderCreation:
                        // Unsaved edits are resolved only on the edit order data page; every state
                        // then continues to the order list below.
                        if (this.ActiveState == this.EditOrderDataState)
                        {
                            this.editRestaurationDataEnableStepmenu(false);
                            this.orderDataViewModel.ShowWaitingIndicator();
                            // When the view model did not restore the order itself but changes are
                            // still pending, the newest version is loaded. The list's created
                            // order is replaced only if it has the same Uid, and a null
                            // CreatedOrder never matches.
                            var didRestoreOrder = await this.orderDataViewModel.HandlePossibleChangesOnExitAsync();
                            if (this.orderDataViewModel.HasPendingChanges)
                            {
                                if (!didRestoreOrder)
                                {
                                    var updatedOrder = await this.orderDataViewModel.SetCurrentOrderToNewestVersion();

                                    if (updatedOrder.Uid == this.orderListViewModel.CreatedOrder?.Uid)
                                    {
                                        this.orderListViewModel.CreatedOrder = updatedOrder;
                                    }
                                }

                                // Re-reads the view model properties from the order it now holds,
                                // so the discarded edits no longer show.
                                await this.orderDataViewModel.InitializePropertiesAsync();
                            }

                            this.orderDataViewModel.HideWaitingIndicator(false);
                        }
                        await this.portalManagerHub.CallEnableShowOrderAsync(true);
                        await this.GoToStateOrderlistAsync(null);
                        break;
                    default:
                        // Unknown items are only logged, unlike unknown action requests, which
                        // throw.
                        this.MessageHandler.LogWarn($"{itemFunction} not in range");
                        break;
                }
            }
            catch (KeyNotFoundException)
            {
                this.MessageHandler.LogInfo("wrong Transition called");
            }
        }

        /// <summary>
        /// Carries out requests raised by view models. The Order-based cases read arg2, which is
        /// null when arg is missing or is not an Order; they then log a warning and throw
        /// ArgumentNullException even for a non-null argument of another type.
        /// </summary>
        public override async Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null)
        {
            var arg2 = arg as Order;

            switch (actionRequest)
            {
                case StateMachineActionRequest.LogoutRequested:
                    await this.GoToStateLoginAsync(false);
                    break;

                case StateMachineActionRequest.ClosePortalRequested:
                    this.overrideCursor(true);
                    // Looks for a pending upload that has dental case file info; SingleOrDefault
                    // throws if more than one such upload is pending.
                    var currentDentalCaseFileUpload = this.RuntimeData.OrderUploadInfoDictionary.Values.SingleOrDefault(ui => ui.UploadState == FileState.Pending && ui.DentalCaseFileUploadInfo != null);
                    if (currentDentalCaseFileUpload == null)
                    {
                        await this.logoutPortalAndClose();
                    }
                    else
                    {
                        // If the user answers yes, the portal is logged out and closed first, and
                        // then the running case file upload is cancelled. If the user answers no,
                        // nothing is closed and only the cursor is reset.
                        if (this.MessageHandler.ShowYesNoMessageBox(string.Empty, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ds_string_ClosePortalOrderUploadRunning)))
                        {
                            await this.logoutPortalAndClose();
                            this.cancelCaseFileUpload(currentDentalCaseFileUpload.DentalCaseFileUploadInfo);
                        }
                    }
                    this.overrideCursor(false);
                    break;

                case StateMachineActionRequest.ExitEntryOrderData:
                    await this.GoToStateExitAsync(null);
                    break;

                case StateMachineActionRequest.WaitForUserRequest:
                    // Waiting for user input enables AddToCart, while waiting for an update
                    // disables it; both keep CreateOrderData enabled.
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateOrderData, true, null, true, false, false, false, true);
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.AddToCart, true, false, true, false, false, false, false);
                    break;

                case StateMachineActionRequest.WaitingForUpdateRequest:
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateOrderData, true, null, true, false, false, false, false);
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.AddToCart, false, false, true, false, false, false, false);
                    break;

                case StateMachineActionRequest.OrderDataUpdatedLab:
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.SaveAsDraft, true, false, true, false, false, false, null);
                    break;

                case StateMachineActionRequest.OrderDataNotUpdatedLab:
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.SaveAsDraft, false, false, true, false, false, false, null);
                    break;

                case StateMachineActionRequest.OpenOrderInChat:
                    if (arg2 != null)
                    {
                        this.overrideCursor(true);
                        await this.portalManagerHub.CallShowOrderAsync(arg2, PortalClientType.Chat);
                    }
                    else
                    {
                        this.MessageHandler.LogWarn("StateMachineActionRequest.OpenOrderInChat - arg is null");
                        throw new ArgumentNullException("arg");
                    }
                    break;

                case StateMachineActionRequest.EditOrderSelected:
                    if (arg2 != null)
                    {
                        await this.GoToStateEditRestorationDataAsync(arg2);
                    }
                    else
                    {
                        this.MessageHandler.LogWarn("StateMachineActionRequest.EditOrderSelected - arg is null");
                        throw new ArgumentNullException("arg");
                    }
                    break;

                case StateMachineActionRequest.CheckOrderSelected:
                    if (arg2 != null)
                    {
                        await this.GoToStateCheckOrderAsync(arg2);
                    }
                    else
                    {
                        this.MessageHandler.LogWarn("StateMachineActionRequest.CheckOrderSelected - arg is null");
                        throw new ArgumentNullException("arg");
                    }
                    break;

                case StateMachineActionRequest.SubmitCartRequest:
                    // Only a List<Order> is accepted; null or any other type throws
                    // ArgumentException.
                    if (arg is List<Order>)
                    {
                        await this.GoToStateSubmitCartAsync(arg as List<Order>);
                    }
                    else
                    {
                        this.MessageHandler.LogWarn("StateMachineActionRequest.SubmitCartRequest - arg is null");
                        throw new ArgumentException("arg");
                    }
                    break;

                case StateMachineActionRequest.OrderSubmitted:
                    // modalWindow is the submit dialog created by onSubmitCart and must exist
                    // here. Closing it runs its Closed handler, which navigates to the order list.
                    if (this.modalWindow.IsVisible)
                    {
                        this.modalWindow.Close();
                    }
                    break;

                case StateMachineActionRequest.PurchaserOrderSubmitted:
                    if (this.modalWindow.IsVisible)
                    {
                        this.modalWindow.Close();
                    }
                    break;

                case StateMachineActionRequest.ShowWorkticketRequested:
                    if (arg2 != null)
                    {
                        await this.GoToStateViewWorkticketAsync(arg2);
                    }
                    else
                    {
                        this.MessageHandler.LogWarn("StateMachineActionRequest.ShowWorkticketRequested - arg is null");
                        throw new ArgumentNullException("arg");
                    }
                    break;

                case StateMachineActionRequest.ExitEditRestorationData:
                    // The two exit variants differ only in the first flag passed for
                    // CancelOrderCreation: true outside the lab and false in the in-lab case.
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CancelOrderCreation, true, null, null, null, null, null, false);
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateOrderData, true, null, true, false, false, false, null);
                    break;

                case StateMachineActionRequest.ExitEditRestorationDataInLab:
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CancelOrderCreation, false, null, null, null, null, null, false);
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateOrderData, true, null, true, false, false, false, null);
                    break;

                case StateMachineActionRequest.RestorationDataUpdated:
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateRestorationData, true, null, null, null, null, null, true);
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateOrderData, null, null, null, null, null, null, true);
                    break;

                case StateMachineActionRequest.RestorationDataNotUpdated:
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateRestorationData, false, null, null, null, null, null, true);
                    this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateOrderData, null, null, null, null, null, null, false);
                    break;

                case StateMachineActionRequest.CancelDetailsInput:
                    // A null or non-Order argument makes this a no-op. Otherwise the dental case
                    // upload is cancelled and the order's entry is removed from the dictionary by
                    // its Uid; removing a missing key does nothing.
                    if (arg2 != null)
                    {
                        // cancel pending upload and remove the OrderUploadInfo from the dictionary
                        this.cancelCaseFileUpload(arg2.OrderUploadInfo.DentalCaseFileUploadInfo);
                        this.RuntimeData.OrderUploadInfoDictionary.Remove(arg2.Uid);
                    }
                    break;

                default:
                    // Requests without a case here are treated as a caller error.
                    throw new ArgumentOutOfRangeException(nameof(actionRequest));
            }
        }

        /// <summary>
        /// Shows the indicator on the base view and on every view model created so far. View models
        /// not yet created are skipped. (From OrderSendingStatesManager.2.cs.)
        /// </summary>
        protected override void showWaitingIndicator()
        {
            base.showWaitingIndicator();

            orderDataViewModel?.ShowWaitingIndicator();
            orderListViewModel?.ShowWaitingIndicator();
        }

        /// <summary>
        /// Mirrors showWaitingIndicator: the base view first, then each view model that already
        /// exists.
        /// </summary>
        protected override void hideWaitingIndicator()
        {
            base.hideWaitingIndicator();
            orderDataViewModel?.HideWaitingIndicator();
            orderListViewModel?.HideWaitingIndicator();
        }

        /// <summary>
        /// Asks before closing only while the adopted order's upload is pending and login was not
        /// cancelled; answering no keeps the client open. If createdOrder or its upload info is
        /// null, the comparison is false and the client closes directly.
        /// </summary>
        protected override async Task closePortalClientAsync()
        {
            if ((this.createdOrder?.OrderUploadInfo?.UploadState == FileState.Pending) && (!this.loginCancellationSource.IsCancellationRequested))
            {
                var result = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ds_string_ClosePortalOrderUploadRunning);
                if (this.MessageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ds_string_Warning), result))
                {
                    await base.closePortalClientAsync();
                }
            }
            else
            {
                await base.closePortalClientAsync();
            }
        }

        /// <summary>
        /// Reacts only to OrderUploadInfo changes. It shows progress for RuntimeData.CurrentOrder
        /// rather than the sender, and only on the create pages unless the client runs in the
        /// in-lab mode.
        /// </summary>
        protected void currentOrder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("OrderUploadInfo"))
            {
                if (this.ActiveState.Equals(this.CreateRestorationDataState) || this.ActiveState.Equals(this.CreateOrderDataState) || this.isInLab)
                {
                    this.showUploadProgressInDockIcon(this.RuntimeData.CurrentOrder);
                }
            }
        }

        /// <summary>
        /// Entry handler for CreateOrderDataState. It reuses or lazily creates the view model,
        /// builds a new view each time and hands the order over only when it differs from the one
        /// already loaded; otherwise it just validates again.
        /// </summary>
        protected virtual async Task onCreateOrderDataAsync(object sender, StateEventArgs args)
        {
            // Object needed for binding, because dataContext may be correct wet IsVisibleChanged is called
            if (this.orderDataViewModel == null)
            {
                this.orderDataViewModel = this.getViewModel<IOrderDataViewModel>();
            }
            this.orderDataViewModel.ShowWaitingIndicator();

            var orderDataView = this.getEnterOrderDataView();
            orderDataView.DataContext = this.orderDataViewModel;

            // The handler is attached to the freshly built view, so it cancels file downloads when
            // that view goes from visible to hidden. The checks on old and new values skip unset
            // values.
            orderDataView.IsVisibleChanged += delegate (object view, DependencyPropertyChangedEventArgs e)
            {
                if (e.OldValue != null && e.NewValue != null)
                {
                    bool oldValue = (bool)e.OldValue;
                    bool newValue = (bool)e.NewValue;

                    if (newValue == false && oldValue == true)
                    {
                        this.orderDataViewModel.CancelFileDownloads();
                    }
                }
            };

            this.guiContainerClient.Children.Clear();
            this.guiContainerClient.Children.Add(orderDataView);
            // Cart and draft stay disabled on entry until an action request enables them, for
            // example WaitForUserRequest or OrderDataUpdatedLab.
            this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.AddToCart, false, false, true, false, false, false, false);
            this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.SaveAsDraft, false, false, true, false, false, false, false);
            var currentOrder = args.Parameter as Order;
            // A reference comparison: re-entering with the same order object skips reloading it
            // and keeps the user's unsaved edits.
            if (this.orderDataViewModel.CurrentOrder != currentOrder)
            {
                if (currentOrder?.OriginalOrderUid != null)
                {
                    // For an order derived from another, the patient stays anonymized if the
                    // original was anonymized or the company anonymizes by default. For example,
                    // original false and default true gives true, and both false gives false.
                    var originalOrder = await this.getOrderAsync(currentOrder.OriginalOrderUid.Value);
                    currentOrder.Patient.IsAnonymized = originalOrder.Patient.IsAnonymized || this.RuntimeData.User.Company.AnonymizePatientByDefault;
                }
                else
                {
                    if (currentOrder != null)
                    {
                        // A new order without an original takes the company default as its value;
                        // a null parameter skips this and is passed on as null.
                        currentOrder.Patient.IsAnonymized = this.RuntimeData.User.Company.AnonymizePatientByDefault;
                    }
                }

                await this.orderDataViewModel.SetOrderAsync(currentOrder);
            }
            else
            {
                await this.orderDataViewModel.ValidateOrderDataAsync();
            }

            this.orderDataViewModel.HideWaitingIndicator(true);

            AnalyticsHelper.TrackView("CreateOrderData");
        }

        /// <summary>
        /// Entry handler for EditOrderDataState. Unlike the create path, it adds the view before
        /// binding, always loads the order and leaves patient anonymization as it is.
        /// </summary>
        protected virtual async Task onEditOrderDataAsync(object sender, StateEventArgs args)
        {
            var orderDataView = this.getEnterOrderDataView();
            this.guiContainerClient.Children.Clear();
            this.guiContainerClient.Children.Add(orderDataView);

            // Object needed for binding, because dataContext may be correct wet IsVisibleChanged is called
            if (this.orderDataViewModel == null)
            {
                this.orderDataViewModel = this.getViewModel<IOrderDataViewModel>();
            }

            orderDataView.DataContext = this.orderDataViewModel;
            this.orderDataViewModel.ShowWaitingIndicator();
            await this.orderDataViewModel.SetOrderAsync(args.Parameter as Order);

            orderDataView.IsVisibleChanged += delegate (object view, DependencyPropertyChangedEventArgs e)
            {
                if (e.OldValue != null && e.NewValue != null)
                {
                    bool oldValue = (bool)e.OldValue;
                    bool newValue = (bool)e.NewValue;

                    if (newValue == false && oldValue == true)
                    {
                        this.orderDataViewModel.CancelFileDownloads();
                    }
                }
            };

            this.orderDataViewModel.HideWaitingIndicator(true);

            AnalyticsHelper.TrackView("EditOrderData");
        }

        /// <summary>
        /// Entry handler for EditRestorationDataState. It makes the selected order current, binds
        /// it to the restoration data view model and builds the step menu unless it came from the
        /// order-data page.
        /// </summary>
        protected virtual async Task onEditRestorationDataAsync(object sender, StateEventArgs eventArgs)
        {
            var editRestorationDataViewModel = this.getViewModel<IRestorationDataViewModel>();

            // Showing orders is switched off while the order is being edited; the cancel cases
            // switch it back on.
            await this.portalManagerHub.CallEnableShowOrderAsync(false);

            this.RuntimeData.CurrentOrder = eventArgs.Parameter as Order;

            editRestorationDataViewModel.SetOrder(eventArgs.Parameter as Order);

            var restorationView = this.getRestorationDataView();
            // The view factory is virtual, so a null view from an override leaves the current
            // content in place while the view model still receives the order.
            if (restorationView != null)
            {
                restorationView.DataContext = editRestorationDataViewModel;

                this.guiContainerClient.Children.Clear();
                this.guiContainerClient.Children.Add(restorationView);
            }

            // Coming back from the edit order data page keeps the existing menu and only swaps
            // which item is highlighted; every other entry deletes and rebuilds all three items.
            if (eventArgs.LastState != this.EditOrderDataState)
            {
                this.portalManagerHub.DeleteStepMenu();
                this.portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.CancelOrderCreation, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ds_string_CancelInput), PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.im_brush_CancelIcon), "0", true, false, false, false, true, "");
                this.portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.CreateRestorationData, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ds_string_RestorationData), PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.im_brush_CaseIcon), "0", true, true, true, true, false, "");
                this.portalManagerHub.AddConfirmableStepMenuItem(SiEPortalStepMenuItemFunction.CreateOrderData, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ds_string_OrderData), SiEPortalStepMenuItemFunction.OpenSelectedDraftOrderDetails, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ds_string_Cart), SiEPortalStepMenuItemFunction.CancelSelectedDraftOrderDetails, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ds_string_Information), PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.im_brush_OrderListIcon), "0", true, false, true, true, true, false, "", null, false, false, false, true);
            }
            else
            {
                this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateRestorationData, null, true, null, false, false, false, null, null, null);
                this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateOrderData, null, false, null, false, false, false, null, null, null);
            }

            AnalyticsHelper.TrackView("EditRestorationData");
        }

        /// <summary>
        /// Entry handler for ExitState. It marks the exit so no new upload starts, clears the menu
        /// and content, reports the exit status and re-enables showing orders before asking the
        /// portal to close.
        /// </summary>
        protected virtual async Task onExitAsync(object sender, StateEventArgs args)
        {
            this.exitRequested = true;
            this.portalManagerHub.DeleteStepMenu();
            this.guiContainerClient.Children.Clear();
            this.portalManagerHub.CallChangeOrderStatus(OrderStatus.Exit);
            await this.portalManagerHub.CallEnableShowOrderAsync(true);
            await this.portalManagerHub.CallClosePortalAsync(true);
        }

        /// <summary>
        /// Synchronous entry handler for SubmitCartState. It fills the submit view model with the
        /// selected orders and the company's purchaser data, then shows it in a new modal window
        /// whose closing returns to the order list.
        /// </summary>
        protected virtual void onSubmitCart(object sender, StateEventArgs eventArgs)
        {
            var submitOrderCartViewModel = this.getViewModel<ISubmitCartViewModel>();
            submitOrderCartViewModel.SetSelectedOrders(eventArgs.Parameter as List<Order>);
            submitOrderCartViewModel.PurchaserCompanyName = this.RuntimeData.Company.Name;
            submitOrderCartViewModel.PurchaserBillingAddress = this.RuntimeData.Company.BillingAddress;
            submitOrderCartViewModel.PurchaserShippingAddress = this.RuntimeData.Company.ShippingAddress;
            submitOrderCartViewModel.RetrieveRememberedLoginData();
            this.modalWindow = new ModalWindow
            {
                ViewModel = submitOrderCartViewModel,
            };

            this.modalWindow.Show();

            this.modalWindow.Closed += async (s, e) =>
            {
                // After a successful submit the view model's order list is passed on to the order
                // list state; a cancelled dialog passes null.
                if (submitOrderCartViewModel.OrdersHaveBeenSubmitted)
                {
                    await this.GoToStateOrderlistAsync(submitOrderCartViewModel.OrderList);
                }
                else
                {
                    await this.GoToStateOrderlistAsync(null);
                }
            };
        }

        protected virtual System.Windows.Controls.ContentControl getEnterOrderDataView()
        {
            return new OrderDataView();
        }

        /// <summary>
        /// SirodentPortal and InLab clients share one list view; every other client type gets the
        /// CerecConnect list view.
        /// </summary>
        protected virtual System.Windows.Controls.ContentControl getOrderListView()
        {
            System.Windows.Controls.ContentControl orderListView;
            if (this.RuntimeData.ClientType == PortalClientType.SirodentPortal || this.RuntimeData.ClientType == PortalClientType.InLab)
            {
                orderListView = new InLabOrderListView();
            }
            else
            {
                orderListView = new CerecConnectOrderListView();
            }
            return orderListView;
        }

        protected virtual System.Windows.Controls.ContentControl getRestorationDataView()
        {
            return new RestorationDataView();
        }

        /// <summary>
        /// Clearing first makes a rebuild replace the table instead of adding duplicate entries.
        /// Each entry pairs a source state and an event id with a target state and an entry
        /// handler, and the returned OrderListState becomes the active state. CheckOrder,
        /// ViewWorkTicket, Exit and Start have no outgoing entries here.
        /// </summary>
        public override State BuildTransitionsTable()
        {
            this.Transitions.Clear();
            #region create restoration data actions
            this.Transitions.Add(new AsyncTransition(this.InitializedState, new StateEventArgs((int)States.Start), this.StartState, this.onStartAsync));
            this.Transitions.Add(new AsyncTransition(this.CreateRestorationDataState, new StateEventArgs((int)States.CreateOrderData), this.CreateOrderDataState, this.onCreateOrderDataAsync));
            this.Transitions.Add(new AsyncTransition(this.CreateRestorationDataState, new StateEventArgs((int)States.AddToCart), this.AddToCartState, this.onAddToCartAsync));
            // From a create state, the SubmitCart event lands on OrderListState through
            // onAddToCartAndSubmitAsync rather than on SubmitCartState.
            this.Transitions.Add(new AsyncTransition(this.CreateRestorationDataState, new StateEventArgs((int)States.SubmitCart), this.OrderListState, this.onAddToCartAndSubmitAsync));
            this.Transitions.Add(new AsyncTransition(this.CreateRestorationDataState, new StateEventArgs((int)States.OrderList), this.OrderListState, this.onOrderListAsync));
            this.Transitions.Add(new AsyncTransition(this.CreateRestorationDataState, new StateEventArgs((int)States.Exit), this.ExitState, this.onExitAsync));
            this.Transitions.Add(new AsyncTransition(this.CreateRestorationDataState, new StateEventArgs((int)States.Start), this.StartState, this.onStartAsync));
            #endregion
            #region createOrderData actions
            this.Transitions.Add(new AsyncTransition(this.CreateOrderDataState, new StateEventArgs((int)States.AddToCart), this.AddToCartState, this.onAddToCartAsync));
            this.Transitions.Add(new AsyncTransition(this.CreateOrderDataState, new StateEventArgs((int)States.CreateRestorationData), this.CreateRestorationDataState, this.onCreateRestorationData));
            this.Transitions.Add(new AsyncTransition(this.CreateOrderDataState, new StateEventArgs((int)States.SubmitCart), this.OrderListState, this.onAddToCartAndSubmitAsync));
            this.Transitions.Add(new AsyncTransition(this.CreateOrderDataState, new StateEventArgs((int)States.OrderList), this.OrderListState, this.onOrderListAsync));
            this.Transitions.Add(new AsyncTransition(this.CreateOrderDataState, new StateEventArgs((int)States.Exit), this.ExitState, this.onExitAsync));
            this.Transitions.Add(new AsyncTransition(this.CreateOrderDataState, new StateEventArgs((int)States.Start), this.StartState, this.onStartAsync));
            #endregion
            #region addToCart actions
            this.Transitions.Add(new AsyncTransition(this.AddToCartState, new StateEventArgs((int)States.OrderList), this.OrderListState, this.onOrderListAsync));
            this.Transitions.Add(new AsyncTransition(this.AddToCartState, new StateEventArgs((int)States.Start), this.StartState, this.onStartAsync));
            #endregion
            #region editRestorationData actions
            this.Transitions.Add(new AsyncTransition(this.EditRestorationDataState, new StateEventArgs((int)States.EditOrderData), this.EditOrderDataState, this.onEditOrderDataAsync));
            this.Transitions.Add(new AsyncTransition(this.EditRestorationDataState, new StateEventArgs((int)States.OrderList), this.OrderListState, this.onOrderListAsync));
            this.Transitions.Add(new AsyncTransition(this.EditRestorationDataState, new StateEventArgs((int)States.Start), this.StartState, this.onStartAsync));
            #endregion
            #region editOrderData actions
            this.Transitions.Add(new AsyncTransition(this.EditOrderDataState, new StateEventArgs((int)States.EditRestorationData), this.EditRestorationDataState, this.onEditRestorationDataAsync));
            this.Transitions.Add(new AsyncTransition(this.EditOrderDataState, new StateEventArgs((int)States.OrderList), this.OrderListState, this.onOrderListAsync));

            this.Transitions.Add(new AsyncTransition(this.EditOrderDataState, new StateEventArgs((int)States.Start), this.StartState, this.onStartAsync));
            #endregion
            #region orderlist actions
            // The only synchronous Transition in the table, because onSubmitCart returns once the
            // modal window is shown.
            this.Transitions.Add(new Transition(this.OrderListState, new StateEventArgs((int)States.SubmitCart), this.SubmitCartState, this.onSubmitCart));
            this.Transitions.Add(new AsyncTransition(this.OrderListState, new StateEventArgs((int)States.EditRestorationData), this.EditRestorationDataState, this.onEditRestorationDataAsync));
            this.Transitions.Add(new AsyncTransition(this.OrderListState, new StateEventArgs((int)States.CheckOrder), this.CheckOrderState, this.onCheckOrder));
            this.Transitions.Add(new AsyncTransition(this.OrderListState, new StateEventArgs((int)States.ViewWorkTicket), this.ViewWorkTicketState, this.onViewWorkTicketAsync));
            this.Transitions.Add(new AsyncTransition(this.OrderListState, new StateEventArgs((int)States.CreateRestorationData), this.CreateRestorationDataState, this.onCreateRestorationData));
            this.Transitions.Add(new AsyncTransition(this.OrderListState, new StateEventArgs((int)States.Start), this.StartState, this.onStartAsync));
            #endregion
            #region sumbitCart actions
            this.Transitions.Add(new AsyncTransition(this.SubmitCartState, new StateEventArgs((int)States.OrderList), this.OrderListState, this.onOrderListAsync));
            this.Transitions.Add(new AsyncTransition(this.SubmitCartState, new StateEventArgs((int)States.Start), this.StartState, this.onStartAsync));
            #endregion
            return this.OrderListState;
        }

        /// <summary>
        /// At 100 or more, the dock icon shows the completed text followed by the order number, and
        /// false is passed as the first argument. Below 100, it passes the progress value and, if
        /// one is known, the formatted remaining time; for example, 40 with a blank remaining time
        /// passes 40 and an empty text.
        /// </summary>
        protected virtual void showUploadProgressInDockIcon(Order order)
        {
            string content;
            if (order.OrderUploadInfo.UploadProgress >= 100)
            {
                content = $"{PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ds_string_UploadCompleted)} {order.OrderNumber}";
                this.portalManagerHub.CallUpdateDockIcon(false, null, content);
            }
            else
            {
                var remainTime = string.Empty;
                if (!string.IsNullOrWhiteSpace(order.OrderUploadInfo.RemainingTime))
                {
                    remainTime = string.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ds_string_UploadRemainigTime), order.OrderUploadInfo.RemainingTime);
                }
                this.portalManagerHub.CallUpdateDockIcon(true, order.OrderUploadInfo.UploadProgress, remainTime);
            }
        }

        private void onlogInStateChanged(object sender, PropertyChangedEventArgs e)
        {
            var argss = e as EntityPropertyChangedEventArgs;

            if (argss != null && (bool)argss.NewValue)
            {
                this.loginViewModel?.EnableControls(false);
                this.loginViewModel?.ShowWaitingIndicator();
            }
        }

        /// <summary>
        /// Switches the first flag of the cancel, restoration data and order data items together.
        /// It is used to lock the menu during awaited work and unlock it afterwards.
        /// </summary>
        protected void editRestaurationDataEnableStepmenu(bool enable)
        {
            this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CancelOrderCreation, enable, null, null, false, false, false, false, null, null);
            this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateRestorationData, enable, null, null, false, false, false, true, null, null);
            this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CreateOrderData, enable, null, null, false, false, false, null, null, null);
        }

        /// <summary>
        /// Registers the dental case file, then streams it under the retry policy and hands the
        /// final result to handleUploadResult. ct is checked only before registration and before
        /// the upload; the upload itself runs on the file's own CancellationTokenSource token.
        /// </summary>
        protected virtual async Task uploadCaseFileAsync(Order currentOrder, CancellationToken ct = default(CancellationToken))
        {
            if (ct.IsCancellationRequested)
            {
                return;
            }

            var fileTransferData = this.Container.Resolve<IFileTransferData>();
            var addFileResult = new Domain.Model.Results.AddFileResult();

            try
            {
                addFileResult = await fileTransferData.AddDentalCaseFileAsync(currentOrder);
            }
            catch (Exception ex)
            {
                // On failure the warning is shown and addFileResult keeps its freshly constructed
                // value, so the upload below proceeds only if that value reports success.
                this.MessageHandler.HandleException(ex, true, Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarningOk, PortalClientResourceManager.SiEStringResource.ds_string_Warning, PortalClientResourceManager.SiEStringResource.ds_string_UploadCaseFileProblem, PortalClientResourceManager.SiEStringResource.ds_string_ContactSupport, true, true, LogType.Info, "", null, false, "");
            }


            if (addFileResult.Status == AddFileResultCode.AddFileSuccessful)
            {
                try
                {
                    // The context carries the attempt number: it starts at 0 here and is
                    // overwritten by the policy's onRetry callback before each new attempt.
                    var context = new Context();
                    context.Add("retryCount", 0);
                    var currentContext = context;

                    AsyncRetryPolicy<Domain.Model.Results.UploadFileResult> retryPolicy = this.createUploadRetryPolicy();

                    // cancel upload when cancel was clicked
                    if (ct.IsCancellationRequested)
                    {
                        return;
                    }

                    var uploadFileResult = await retryPolicy.ExecuteAsync(async (result, cancellationToken) =>
                    {
                        // Context values are stored as objects and converted here. With
                        // UploadRetries set to 3, the attempts see 0, 1, 2 and 3.
                        int retryCount = Convert.ToInt32(currentContext["retryCount"]);
                        // Progress for this file is reset to zero at the start of every attempt
                        // and tagged with the attempt number.
                        currentOrder.OrderUploadInfo.UpdateProgressForFile(currentOrder.DentalCaseFile.Uid, 0, 0, currentOrder.DentalCaseFile.FileSize, retryCount);

                        // Fast Track: if a retry upload is started, then first try some quick & dirty uploads
                        if (retryCount > 0)
                        {
                            var existsResult = await fileTransferData.GetFileAsync(addFileResult.FileId, false);
                            if (existsResult.Status != GetFileResultCode.GetFileSuccessful)
                            {
                                // This reassigns the captured outer variable, so later attempts
                                // check the most recently registered file id.
                                addFileResult = new Domain.Model.Results.AddFileResult();
                                try
                                {
                                    addFileResult = await fileTransferData.AddDentalCaseFileAsync(currentOrder);
                                }
                                catch (Exception ex)
                                {
                                    this.MessageHandler.HandleException(ex, true, Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarningOk, PortalClientResourceManager.SiEStringResource.ds_string_Warning, PortalClientResourceManager.SiEStringResource.ds_string_UploadCaseFileProblem, PortalClientResourceManager.SiEStringResource.ds_string_ContactSupport, true, true, LogType.Info, "", null, false, "");
                                }

                                if (addFileResult.Status == AddFileResultCode.AddFileSuccessful)
                                {
                                    return await this.streamingFileTransferData.UploadFileAsync(currentOrder.DentalCaseFile, currentOrder, cancellationToken, retryCount);
                                }
                                // Returning UploadFileFailed is one of the results the policy
                                // retries, so a failed re-registration uses up another attempt
                                // instead of ending the upload.
                                return new Domain.Model.Results.UploadFileResult { Status = UploadFileResultCode.UploadFileFailed };
                            }
                        }

                        return await this.streamingFileTransferData.UploadFileAsync(currentOrder.DentalCaseFile, currentOrder, cancellationToken, retryCount);
                    }, currentContext, currentOrder.DentalCaseFile.CancellationTokenSource.Token);

                    // Reached with the last result, whether it succeeded or the retries were used
                    // up on a handled status.
                    await this.handleUploadResult(currentOrder, uploadFileResult);
                }
                catch (Exception ex)
                {
                    // happens if cancellation exception of the memory stream is thrown -> ignore, since it is intentional
                    if (!(ex is TaskCanceledException && ((TaskCanceledException)ex).CancellationToken.IsCancellationRequested))
                    {
                        this.MessageHandler.HandleException(ex, true, Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.eMBT_IconWarningOk, PortalClientResourceManager.SiEStringResource.ds_string_Warning, PortalClientResourceManager.SiEStringResource.ds_string_UploadFileInvalid, PortalClientResourceManager.SiEStringResource.ds_string_ContactSupport, true, true, LogType.Info, "", null, false, "");
                    }
                }
            }
        }

        protected virtual AsyncRetryPolicy<Domain.Model.Results.UploadFileResult> createUploadRetryPolicy()
        {
            // Retries any of the four failure statuses or any exception up to
            // RuntimeData.UploadRetries times, waiting a fixed 10 seconds each time. Other
            // statuses, such as DiskFull or FileSizeExceeded, end the upload at once.
            var retryPolicy = Policy.HandleResult<Domain.Model.Results.UploadFileResult>(r => r.Status == UploadFileResultCode.UploadFileFailed || r.Status == UploadFileResultCode.DownloadFileNotAvailable || r.Status == UploadFileResultCode.Unknown || r.Status == UploadFileResultCode.UnknownFile).Or<Exception>().WaitAndRetryAsync(RuntimeData.UploadRetries, (retry) => TimeSpan.FromSeconds(10), onRetry: (result, time, count, context) =>
            {
                // Polly counts retries from 1, so the first retry attempt reads 1 from the
                // context.
                context["retryCount"] = count;
                this.MessageHandler.LogInfoFormat("Upload failed, Result: {0}. Retrying for the {1} time.", LogHelper.Args(result, count));
            });
            return retryPolicy;
        }

        /// <summary>
        /// Reports the upload outcome to the portal hub: success passes true with an empty text,
        /// and every listed failure passes false with the case-file-uploaded description. Three
        /// statuses also raise a message through the handler, and any status not listed here does
        /// nothing.
        /// </summary>
        protected async Task handleUploadResult(Order currentOrder, Domain.Model.Results.UploadFileResult uploadFileResult)
        {
            var hideUploadProgressDescription = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ds_string_CaseFileUploaded);
            // The file's cancellation state is read once before the awaited message calls and is
            // passed in several argument positions.
            bool cancellationRequested = currentOrder.DentalCaseFile.CancellationTokenSource.IsCancellationRequested;
            bool cancellationRequested2 = currentOrder.DentalCaseFile.CancellationTokenSource.IsCancellationRequested;
            // Context text written into the message handler's error details for the three
            // message-raising cases.
            var errorDetails = $"file = {currentOrder.DentalCaseFile} | orderId = {currentOrder.Uid} | result = {uploadFileResult} | ";

            switch (uploadFileResult.Status)
            {
                case UploadFileResultCode.UploadFileSuccessful:
                    this.portalManagerHub.CallCaseFileUploaded(true, string.Empty);
                    break;

                case UploadFileResultCode.DiskFull:
                case UploadFileResultCode.FileSizeExceeded:
                case UploadFileResultCode.NotReady:
                case UploadFileResultCode.UploadFileFailed:
                    this.portalManagerHub.CallCaseFileUploaded(false, hideUploadProgressDescription);
                    break;

                case UploadFileResultCode.DownloadFileNotAvailable:
                    await this.MessageHandler.HandleResultFailedAsync(PortalClientResourceManager.SiEStringResource.ds_string_UploadFileInvalid, PortalClientResourceManager.SiEStringResource.ds_string_RetryCaseFileProblem, cancellationRequested, true, LogType.Info, cancellationRequested2, cancellationRequested2, errorDetails);
                    this.portalManagerHub.CallCaseFileUploaded(false, hideUploadProgressDescription);
                    break;

                case UploadFileResultCode.Unknown:
                    await this.MessageHandler.HandleResultUnknownAsync(PortalClientResourceManager.SiEStringResource.ds_string_UploadFileInvalid, cancellationRequested, cancellationRequested2, cancellationRequested2, errorDetails);
                    this.portalManagerHub.CallCaseFileUploaded(false, hideUploadProgressDescription);
                    break;

                case UploadFileResultCode.UnknownFile:
                    await this.MessageHandler.HandleResultUnknownErrorAsync(PortalClientResourceManager.SiEStringResource.ds_string_UploadFileInvalid, cancellationRequested, cancellationRequested2, cancellationRequested2, errorDetails);
                    this.portalManagerHub.CallCaseFileUploaded(false, hideUploadProgressDescription);
                    break;
            }
        }
    }
}
