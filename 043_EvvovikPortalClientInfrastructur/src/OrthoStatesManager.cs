/*
 * Drives the portal client's ortho order workflow as a state machine: login, an order list,
 * creating and editing order data, and a read-only order check view. Each state is shown by
 * replacing the single child of the GUI container and rebuilding the step menu.
 * BuildTransitionsTable links those states to the async handlers here, and StartAsync either hands
 * off to the base workflow in order-creation mode or builds the table and enters the start state.
 * After login the company is loaded, culture and translations are set, and a pending current order
 * is created on the server with its restorations and image catalogs; its dental case file upload
 * then runs in the background. Shared state includes RuntimeData.CurrentOrder, the upload info
 * dictionary keyed by order Uid, the login cancellation source, and the openedRemotely and
 * isPortalInBackground flags that decide where a restart or deactivation leads.
 */
using Unity;
using Microsoft.Win32;
using SiCommonPortalInterface;
using FenraNo;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.GoogleAnalytics;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.NavigationService.Views;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Application = System.Windows.Application;
using System.Windows.Controls;

namespace Evvovik.PortalClient.InfrastructureService
{
    public class OrthoStatesManager : OrderSendingStatesManager
    {
        /// <summary>
        /// View model of the order list. It stays null until the order list is first shown, so
        /// RefreshEnvironmentDataAsync checks it before refreshing.
        /// </summary>
        protected override IOrderListViewModel orderListViewModel { get; set; }

        /// <summary>
        /// True when RuntimeData.ClientType is the order-creation client type. StartAsync sets it,
        /// and HandleStateMachineActionRequestAsync reads it to choose between exiting the portal
        /// and only hiding it on deactivation.
        /// </summary>
        protected virtual bool isCreatingOrder { get; set; }

        public OrthoStatesManager(IRuntimeData runtimeData, IMessageHandler messageHandler, IPortalClientData portalClientData, IUnityContainer container, IPortalManagerHub portalManagerHub)
            : base(runtimeData, messageHandler, portalClientData, container, portalManagerHub)
        {

        }

        /// <summary>
        /// Registers each restoration of an already created order on the server, one call per
        /// restoration in list order. The order must already carry its server Uid, because every
        /// call is keyed by it.
        /// </summary>
        private async Task createRestorationsAsync(Order order, CancellationToken ct = default)
        {
            // A cancelled token returns before the order data service is even resolved, so no
            // server call is made.
            if (ct.IsCancellationRequested)
                return;

            var cerecConnectOrderData = Container.Resolve<IOrderData>();

            foreach (var restoration in order.Restorations)
            {
                // Cancellation is checked before each restoration, so restorations that were
                // already added stay added and the rest are skipped.
                if (ct.IsCancellationRequested)
                    return;

                var addRestorationResult = new AddRestorationResult();

                // A failure of one restoration is shown to the user and the loop moves on to the
                // next. The failed restoration keeps its old Uid, because the result stays the
                // freshly constructed one.
                try
                {
                    addRestorationResult = await cerecConnectOrderData.AddRestorationAsync(order.Uid, restoration.RestorationElements.ToArray(), restoration.Type, restoration.Material.Name, restoration.MaterialClass.Name, restoration.Material.Company, restoration.FinalShade.Guide, restoration.FinalShade.Color, restoration.StumpShade.Guide, restoration.StumpShade.Color, restoration.MetaInfo, ct);
                }
                catch (Exception e)
                {
                    MessageHandler.HandleException(e, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.ERROR, SiEStringResource.ADD_RESTORATION_FAILED, SiEStringResource.OK);
                }

                // Only a successful status writes the server id back into the local restoration,
                // which links the two for later calls.
                if (addRestorationResult.Status == AddRestorationResultCode.AddRestorationSuccessful)
                    restoration.Uid = addRestorationResult.RestorationId;
            }
        }

        /// <summary>
        /// Sends all image catalogs of the order in one call. A null or empty catalog list makes no
        /// call at all. This step takes no cancellation token.
        /// </summary>
        private async Task createImageCatalogsAsync(Order order)
        {
            var cerecConnectOrderData = Container.Resolve<IOrderData>();
            if (order.ImageCatalogs != null && order.ImageCatalogs.Count > 0)
            {
                try
                {
                    // The status is only logged. Its value changes nothing, so a non-successful
                    // status is not reported to the user.
                    var result = await cerecConnectOrderData.AddImageCatalogsAsync(order.Uid, order.ImageCatalogs.ToArray());
                    MessageHandler.LogDebug(string.Format("AddImageCatalogs returns: {0}", result.Status));
                }
                catch (Exception e)
                {
                    MessageHandler.HandleException(e, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.ERROR, SiEStringResource.FAILED_ADD_CATALOGS, SiEStringResource.OK);
                }
            }
        }

        /// <summary>
        /// Thin wrapper that passes the logged-in user and session ids on to createMessageCenter.
        /// </summary>
        private void startMessageCenter(Guid userId, Guid sessionId)
        {
            createMessageCenter(userId, sessionId);
        }

        /// <summary>
        /// Puts the order from the event parameter into the cart. The parameter must be an Order
        /// because of the hard cast. Whatever the outcome, the dock icon is reset and the state
        /// machine returns to the order list.
        /// </summary>
        protected override async Task onAddToCartAsync(object sender, StateEventArgs args)
        {
            var order = (Order)args.Parameter;

            MessageHandler.LogDebug(string.Format("Adding order {0} to cart", order.Uid));

            // If the call below throws, this default result is compared instead, so the success
            // branch runs only when the service really reported success.
            var addToCartResult = new AddOrderToCartResult();

            try
            {
                var cerecConnectOrderData = Container.Resolve<IOrderData>();

                addToCartResult = await cerecConnectOrderData.AddOrderToCartAsync(order);
                MessageHandler.LogDebug(string.Format("AddToCart result: {0}", addToCartResult.Status));
            }
            catch (Exception e)
            {
                MessageHandler.HandleException(e, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.ERROR, SiEStringResource.ADD_TO_CART_FAILED, SiEStringResource.OK);
            }

            if (addToCartResult.Status == AddOrderToCartResultCode.AddOrderToCartSuccessful)
            {
                // Marks the local order complete so views and close checks see it as finished; for
                // example, RequestToDestroyAsync only warns for INCOMPLETE orders.
                order.State = OrderState.COMPLETE;
                await portalManagerHub.CallEnableShowOrderAsync(true);
            }
            // The dock icon shows the upload-finished text even when adding to the cart failed,
            // since it runs outside the success branch.
            portalManagerHub.CallUpdateDockIcon(false, null, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ORDER_UPLOAD_FINISHED));

            await GoToStateOrderlistAsync(null);
        }

        /// <summary>
        /// Adds the first order of the submitted list to the cart and submits it, then shows the
        /// whole list in the order list view. A parameter that is not a List&lt;Order&gt; falls to
        /// the failure log without any server call.
        /// </summary>
        protected override async Task onAddToCartAndSubmitAsync(object sender, StateEventArgs args)
        {
            var listOfSubmittedOrders = args.Parameter as List<Order>;
            // Only listOfSubmittedOrders[0] is sent to the server, so further orders in the list
            // are only displayed.
            if (listOfSubmittedOrders != null && await addOrderAndSubmitCart(listOfSubmittedOrders[0]))
            {
                portalManagerHub.DeleteStepMenu();
                // The first time, the list view and its view model are created, initialized and
                // bound before the submitted orders are shown. This mirrors the first-use path in
                // onOrderListAsync.
                if (purchaserOrderListView == null)
                {
                    purchaserOrderListView = getOrderListView();
                    guiContainerClient.Children.Clear();
                    guiContainerClient.Children.Add(purchaserOrderListView);
                    orderListViewModel = getViewModel<ICerecConnectOrderListViewModel>();
                    orderListViewModel.Initialize();
                    purchaserOrderListView.DataContext = orderListViewModel;
                    orderListViewModel.CreatedOrder = createdOrder;

                    await orderListViewModel.ShowSubmittedOrdersAsync(listOfSubmittedOrders);
                }
                else
                {
                    // On reuse, the view is added again only when the container's first child is
                    // not already the order list view type, so an existing list is not cleared and
                    // re-added.
                    var child = guiContainerClient.Children.Cast<UIElement>().FirstOrDefault();
                    if (child == null || child.GetType() != typeof(CerecConnectOrderListView))
                    {
                        guiContainerClient.Children.Clear();
                        guiContainerClient.Children.Add(purchaserOrderListView);
                    }

                    //default order list when an order was created, value passed from wcfservice as list
                    var orderList = args.Parameter as List<Order>;
                    await orderListViewModel.ShowSubmittedOrdersAsync(orderList);
                }

                AnalyticsHelper.TrackView("OrderList");
            }
            else
            {
                MessageHandler.LogError("Ortho: AddToCart or Submit failed.");
            }
        }

        /// <summary>
        /// Opens the order from the event parameter for editing. The waiting indicator covers the
        /// view swap and the async SetOrderAsync load, and it is hidden only after the step menu is
        /// rebuilt.
        /// </summary>
        protected override async Task onEditOrderDataAsync(object sender, StateEventArgs args)
        {
            // The order data view model is created once and reused by both the edit and create
            // handlers.
            if (orderDataViewModel == null)
            {
                orderDataViewModel = getViewModel<IOrderDataViewModel>();
            }

            orderDataViewModel.ShowWaitingIndicator();

            // The show-order function is turned off while editing. onAddToCartAsync,
            // addOrderAndSubmitCart and RequestToDestroyAsync turn it back on.
            await portalManagerHub.CallEnableShowOrderAsync(false);

            var orderDataView = getEnterOrderDataView();
            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(orderDataView);

            orderDataView.DataContext = orderDataViewModel;

            // The order becomes RuntimeData.CurrentOrder before loading, so the other handlers and
            // the close checks work on the same order.
            RuntimeData.CurrentOrder = args.Parameter as Order;
            await orderDataViewModel.SetOrderAsync(RuntimeData.CurrentOrder);

            // The handler compares both values only when both are set. Downloads are cancelled
            // only on a true-to-false change, so they stop when the edit view is hidden, for
            // example when another state replaces it.
            orderDataView.IsVisibleChanged += (view, e) =>
            {
                if (e.OldValue != null && e.NewValue != null)
                {
                    var newValue = (bool)e.NewValue;
                    var oldValue = (bool)e.OldValue;

                    if (newValue == false && oldValue == true)
                        orderDataViewModel.CancelFileDownloads();
                }
            };

            portalManagerHub.DeleteStepMenu();
            // In edit mode the order-data item needs confirmation, with save and cancel as its two
            // outcomes, so leaving does not silently drop changes.
            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.EXIT_BY_CLOSE_BUTTON, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.EXIT), PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.STEPMENU_ORDER_DATA));
            portalManagerHub.AddConfirmableStepMenuItem(SiEPortalStepMenuItemFunction.ORDER_DATA, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.STEPMENU_EDIT_ORDER), SiEPortalStepMenuItemFunction.SAVE_ORDER_DATA, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.MESSAGE_SAVE_ORDER_IS_REQUIRED), SiEPortalStepMenuItemFunction.CANCEL_EDIT_ORDER_DATA, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.BUTTON_CANCEL), PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.STEPMENU_NORMAL));

            orderDataViewModel.HideWaitingIndicator(true);

            AnalyticsHelper.TrackView("EditOrderData");
        }

        /// <summary>
        /// Shows the order data entry view for a newly created or resumed order. The login
        /// cancellation source is checked before the work, before revalidating and before touching
        /// the GUI, so a cancelled login never swaps the view.
        /// </summary>
        protected override async Task onCreateOrderDataAsync(object sender, StateEventArgs args)
        {
            if (loginCancellationSource.IsCancellationRequested)
                return;

            if (orderDataViewModel == null)
            {
                orderDataViewModel = getViewModel<IOrderDataViewModel>();
            }

            orderDataViewModel.ShowWaitingIndicator();

            portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.ORDER_ADD_TO_CART, false, false, true, false, false, false, false, null, null);

            // The parameter is used as an Order. A null or non-Order parameter reaches
            // order.ReturnDate below only when it differs from the view model's current order.
            var order = args.Parameter as Order;

            // A different order is loaded fresh with defaults. The same order is only revalidated,
            // which keeps the user's edits.
            if (orderDataViewModel.CurrentOrder != order)
            {
                if (!order.ReturnDate.HasValue)
                {
                    // The default return date is today's date plus the view model's DefaultTime,
                    // with its kind marked Unspecified. For example, a DefaultTime of 17 hours
                    // gives today at 17:00, with no time zone attached.
                    order.ReturnDate = DateTime.SpecifyKind(DateTime.Now.Date.Add(orderDataViewModel.DefaultTime), DateTimeKind.Unspecified);
                }

                await orderDataViewModel.SetOrderAsync(order);

                // Patient anonymization starts from the company setting only for a newly set
                // order. A revalidated order keeps what the user chose.
                orderDataViewModel.AnonymizeData = RuntimeData.User.Company.AnonymizePatientByDefault;
            }
            else
            {
                if (loginCancellationSource.IsCancellationRequested)
                {
                    return;
                }

                await orderDataViewModel.ValidateOrderDataAsync();
            }

            var orderDataView = getEnterOrderDataView();

            orderDataView.DataContext = orderDataViewModel;

            // Same hide-to-cancel rule as in onEditOrderDataAsync: the file downloads of the view
            // model stop when this view goes from visible to hidden.
            orderDataView.IsVisibleChanged += (view, e) =>
            {
                if (e.OldValue != null && e.NewValue != null)
                {
                    var newValue = (bool)e.NewValue;
                    var oldValue = (bool)e.OldValue;

                    if (newValue == false && oldValue == true)
                        orderDataViewModel.CancelFileDownloads();
                }
            };

            if (loginCancellationSource.IsCancellationRequested) {
                return;
            }

            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(orderDataView);

            portalManagerHub.DeleteStepMenu();
            // The create flow uses the X-button exit. Its handler in DoStepMenuItemFunctionAsync
            // asks for confirmation while the order is still INCOMPLETE.
            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.EXIT_BY_XBUTTON, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DOCKINGPORTAL_MENU_BACK), PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.STEPMENU_ORDER_DATA));
            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.ORDER_DATA, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.STEPMENU_EDIT_ORDER), PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.STEPMENU_NORMAL), "0", true, true, false, true);
            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.ORDER_ADD_TO_CART, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.BUTTON_ADD_TO_CART), PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.STEPMENU_CLOSE), "0", false);

            orderDataViewModel.HideWaitingIndicator(true);

            AnalyticsHelper.TrackView("CreateOrderData");
        }

        /// <summary>
        /// The ortho workflow has no restoration data step. Because the method is async, the
        /// exception comes back in the returned task rather than at the call.
        /// </summary>
        protected override async Task onCreateRestorationData(object sender, StateEventArgs args)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Shows the read-only check view for the order in the parameter, which also becomes
        /// RuntimeData.CurrentOrder.
        /// </summary>
        protected override async Task onCheckOrder(object sender, StateEventArgs eventArgs)
        {
            portalManagerHub.DeleteStepMenu();
            // A remotely opened check view gets a back-button exit and a local one gets a
            // close-button exit. Both exit handlers lead to the exit state.
            if (openedRemotely)
                portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.EXIT_BY_BACK_BUTTON, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DOCKINGPORTAL_MENU_BACK), PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.STEPMENU_ORDER_DATA));
            else
                portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.EXIT_BY_CLOSE_BUTTON, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DOCKINGPORTAL_MENU_BACK), PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.STEPMENU_ORDER_DATA));
            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.SHOW_DENTALCASE, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ORDER_CHECK), PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.STEPMENU_CHANGE_COMPUTERSYSTEM), "0", true, true);

            // A new check view and view model are made on every call, unlike the cached list and
            // order data views.
            var checkOrderView = new OrthoCheckOrderView();

            ICheckOrderViewModel currentViewModel = getViewModel<ICheckOrderViewModel>();
            checkOrderView.DataContext = currentViewModel;

            currentViewModel.ShowWaitingIndicator();

            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(checkOrderView);
            var order = eventArgs.Parameter as Order;
            RuntimeData.CurrentOrder = order;
            await currentViewModel.SetOrder(order);

            currentViewModel.HideWaitingIndicator(true);
        }

        /// <summary>
        /// Creates the order on the server only when it has no Uid yet. An order that already has
        /// one is left untouched, and so is its upload. Throws when creation fails and no
        /// cancellation was requested.
        /// </summary>
        protected override async Task createOrderAsync(Order order, CancellationToken ct = default)
        {
            if (ct.IsCancellationRequested)
                return;

            if (order.Uid.Equals(Guid.Empty))
            {
                // If the call below throws, the error is shown and this constructed result is
                // checked instead. Unless its status reports success, the else branch throws as
                // well.
                var createOrderResult = new CreateOrderResult();
                try
                {
                    var cerecConnectOrderData = Container.Resolve<IOrderData>();
                    createOrderResult = await cerecConnectOrderData.CreateOrderAsync(ct);
                }
                catch (Exception e)
                {
                    MessageHandler.HandleException(e, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.ERROR, SiEStringResource.CREATE_ORDER_FAILED, SiEStringResource.OK);
                }

                if (ct.IsCancellationRequested)
                {
                    return;
                }

                if (createOrderResult.Status == CreateOrderResultCode.CreateOrderSuccessful)
                {
                    MessageHandler.LogDebug(string.Format("CreateOrderAsync() - received order uid and order number, uid: {0}, number: {1}", createOrderResult.OrderId, createOrderResult.OrderNumber));

                    // Uid and order number must be set before the restorations and catalogs are
                    // created, because both are keyed by order.Uid.
                    order.Uid = createOrderResult.OrderId;
                    order.OrderNumber = createOrderResult.OrderNumber;

                    try
                    {
                        // catch exceptions in ordersubmit, but don't break next steps - fileupload
                        await createRestorationsAsync(order, ct);
                    }
                    catch (Exception e)
                    {
                        MessageHandler.HandleException(e, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.ERROR, SiEStringResource.ADD_RESTORATION_FAILED, SiEStringResource.OK);
                    }

                    // Each follow-up step has its own try, so a catalog failure cannot stop the
                    // dental case file upload below.
                    try
                    {
                        // catch exceptions in ordersubmit, but don't break next step - fileupload
                        await createImageCatalogsAsync(order);
                    }
                    catch (Exception e)
                    {
                        MessageHandler.HandleException(e, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.ERROR, SiEStringResource.FAILED_ADD_CATALOGS, SiEStringResource.OK);
                    }

                    if (ct.IsCancellationRequested)
                    {
                        return;
                    }

                    // Only one thread at a time can check for and start an upload.
                    // uploadDentalCaseFile also skips an order whose Uid is already in the upload
                    // dictionary.
                    lock (uploadLockObject)
                    {
                        // The check and log here use the order parameter's file but upload
                        // RuntimeData.CurrentOrder. onLoginAsync passes RuntimeData.CurrentOrder
                        // itself, so there the two are the same object.
                        if (!string.IsNullOrWhiteSpace(order.DentalCaseFile.LocalFileName))
                        {
                            MessageHandler.LogDebug(string.Format("createOrderAsync - uploading dental case file for order {0}", RuntimeData.CurrentOrder.Uid));
                            uploadDentalCaseFile(RuntimeData.CurrentOrder);
                        }
                    }
                }
                else
                {
                    // A cancelled login returns quietly. Only a real failure throws, and
                    // onLoginAsync catches it and shows the create-order error.
                    if (!ct.IsCancellationRequested)
                    {
                        MessageHandler.LogWarn(string.Format("CreateOrderFailed, status: {0}", createOrderResult.Status));
                        throw new Exception(string.Format("Create order failed, status: {0}", createOrderResult.Status));
                    }
                }
            }
        }

        /// <summary>
        /// Allows any role value whose flags include Purchaser. For example, Purchaser combined
        /// with another flag still passes, while a value without the Purchaser bit fails.
        /// </summary>
        protected override bool checkLoggedInUserRole(UserRole userRole)
        {
            return userRole.HasFlag(UserRole.Purchaser);
        }

        /// <summary>
        /// Runs after a login that did not go through onLoginAsync. It loads the company, sets
        /// culture and translations, starts analytics if enabled, and routes by the current order.
        /// If the company cannot be loaded it re-enables the login controls and returns to the
        /// start state.
        /// </summary>
        protected override async Task goToFirstStateAfterLoginAsync()
        {
            var companyData = Container.Resolve<ICompanyData>();
            var result = new GetCompanyResult();
            try
            {
                result = await companyData.GetCompanyAsync();
            }
            catch (Exception e)
            {
                MessageHandler.HandleException(e, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.ERROR, SiEStringResource.COMPANY_DATA_FAILED, SiEStringResource.OK);
            }

            if (result.Status == GetCompanyResultCode.GetCompanySuccessful)
            {
                // Culture and translation lists are loaded before any view is shown, so the first
                // screen comes up in the session language.
                await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture);
                await loadTranslationListsAsync(RuntimeData);

                RuntimeData.Company = result.Company;

                if (RuntimeData.AnalyticsEnabled)
                {
                    AnalyticsHelper.StartSession(RuntimeData.AnalyticsId, RuntimeData.AnalyticsWebsiteUrl, portalManagerHub, RuntimeData);
                }

                if (RuntimeData.CurrentOrder != null)
                {
                    // Orders in ERROR, InCart, COMPLETE or Ordered state open read-only in the
                    // check view as a remote open. Any other state, for example INCOMPLETE, goes
                    // to the order list.
                    switch (RuntimeData.CurrentOrder.State)
                    {
                        case OrderState.ERROR:
                        case OrderState.InCart:
                        case OrderState.COMPLETE:
                        case OrderState.Ordered:
                            openedRemotely = true;
                            await GoToStateCheckOrderAsync(RuntimeData.CurrentOrder);
                            break;

                        default:
                            await GoToStateOrderlistAsync(null);
                            break;
                    }
                }
                else
                {
                    await GoToStateOrderlistAsync(null);
                }
            }
            else
            {
                loginViewModel?.EnableControls(true);
                await GoToStateStartAsync(null);
            }
        }

        /// <summary>
        /// Handles the login transition. An event parameter of true forces the login. On success it
        /// loads the company, starts the message center, sets the role filter and language, then
        /// either creates the pending current order and opens its data entry, or shows the order
        /// list. Every failure path returns ActiveState to StartState.
        /// </summary>
        protected virtual async Task onLoginAsync(object sender, StateEventArgs eventArgs)
        {
            loginViewModel.ShowWaitingIndicator();

            var forceLogin = false;
            if (eventArgs != null)
            {
                // A non-null parameter must be a boxed bool, because it is cast directly.
                forceLogin = eventArgs.Parameter != null && (bool)eventArgs.Parameter;
            }

            var loginSuccessful = false;

            // A login that was already cancelled skips the server login, so loginSuccessful stays
            // false and the start state is restored below.
            if (!loginCancellationSource.IsCancellationRequested)
                loginSuccessful = await doUserLogin(loginViewModel, forceLogin);

            if (loginSuccessful)
            {
                var companyData = Container.Resolve<ICompanyData>();
                var result = new GetCompanyResult();
                try
                {
                    result = await companyData.GetCompanyAsync(loginCancellationSource.Token);
                }
                catch (Exception e)
                {
                    MessageHandler.HandleException(e, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.ERROR, SiEStringResource.COMPANY_DATA_FAILED, SiEStringResource.OK);
                }


                // The message center starts whenever the login succeeded and was not cancelled,
                // even if loading the company failed.
                if (!loginCancellationSource.IsCancellationRequested)
                    startMessageCenter(RuntimeData.User.Uid, RuntimeData.SessionId);

                if (result.Status == GetCompanyResultCode.GetCompanySuccessful && !loginCancellationSource.IsCancellationRequested)
                {
                    RuntimeData.Company = result.Company;
                    // The order list and related views are filtered to the purchaser role for the
                    // rest of the session.
                    RuntimeData.UserRoleFilter = UserRole.Purchaser;

                    if (RuntimeData.AnalyticsEnabled)
                    {
                        portalManagerHub.CallLogDebug("Starting Analytics session");
                        AnalyticsHelper.StartSession(RuntimeData.AnalyticsId, RuntimeData.AnalyticsWebsiteUrl, portalManagerHub, RuntimeData);
                    }

                    await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture, loginCancellationSource.Token);
                    await loadTranslationListsAsync(RuntimeData, loginCancellationSource.Token);

                    if (RuntimeData.CurrentOrder != null)
                    {
                        try
                        {
                            // The purchaser must be set before createOrderAsync, so the order is
                            // created on behalf of the logged-in company.
                            RuntimeData.CurrentOrder.Purchaser = result.Company;
                            await createOrderAsync(RuntimeData.CurrentOrder, loginCancellationSource.Token);
                        }
                        catch (Exception e)
                        {
                            MessageHandler.HandleException(e, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.ERROR, SiEStringResource.CREATE_ORDER_FAILED, SiEStringResource.OK);
                        }

                        // The data entry view opens even when order creation failed and showed an
                        // error, so the user still sees the order. onCreateOrderDataAsync also
                        // checks for cancellation on its own.
                        if (!loginCancellationSource.IsCancellationRequested)
                            await GoToStateCreateOrderDataAsync(RuntimeData.CurrentOrder);
                    }
                    else
                    {
                        await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture, loginCancellationSource.Token);
                        await loadTranslationListsAsync(RuntimeData, loginCancellationSource.Token);
                        if (!loginCancellationSource.IsCancellationRequested)
                            // show the order list after login
                            await GoToStateOrderlistAsync(null);
                    }
                    // InputFinished is set only on the full success path. Failures leave it
                    // unchanged and return to the start state.
                    loginViewModel.InputFinished = true;
                }
                else
                {
                    ActiveState = StartState;
                }
            }
            else
            {
                ActiveState = StartState;
            }

            // These two lines run on every path, so the login view never stays blocked after an
            // attempt.
            loginViewModel.HideWaitingIndicator(true);
            loginViewModel.EnableControls(true);
        }

        /// <summary>
        /// Shows the order list. The first time it builds and binds the view and loads COMPLETE
        /// orders. Later it re-attaches the cached view if needed, then either refreshes the list
        /// or shows the submitted orders passed as a List&lt;Order&gt; parameter.
        /// </summary>
        protected override async Task onOrderListAsync(object sender, StateEventArgs args)
        {
            portalManagerHub.DeleteStepMenu();

            //default order list when an order was created, value passed from wcfservice as list
            var orderList = args.Parameter as List<Order>;

            // binding is made in this async method so that the list appears after
            // the web service call has finished getting data

            if (purchaserOrderListView == null)
            {
                purchaserOrderListView = getOrderListView();
                guiContainerClient.Children.Clear();
                guiContainerClient.Children.Add(purchaserOrderListView);

                orderListViewModel = getViewModel<ICerecConnectOrderListViewModel>();
                orderListViewModel.Initialize();
                purchaserOrderListView.DataContext = orderListViewModel;
                orderListViewModel.CreatedOrder = createdOrder;

                await orderListViewModel.LoadOrdersAsync(new List<OrderState> { OrderState.COMPLETE });
            }
            else
            {
                var child = guiContainerClient.Children.Cast<UIElement>().FirstOrDefault();
                if (child == null || child.GetType() != typeof(CerecConnectOrderListView))
                {
                    guiContainerClient.Children.Clear();
                    guiContainerClient.Children.Add(purchaserOrderListView);
                }

                //default order list when an order was created, value passed from wcfservice as list
                if (orderList == null)
                {
                    await orderListViewModel.UpdateOrderListAsync();
                }
                else
                {
                    await orderListViewModel.ShowSubmittedOrdersAsync(orderList);
                }
            }

            AnalyticsHelper.TrackView("OrderList");
        }

        /// <summary>
        /// Makes sure the order's dental case file is at most 2147483648 bytes (2 GiB), then starts
        /// its upload in the background once per order Uid.
        /// </summary>
        protected override void uploadDentalCaseFile(Order currentOrder)
        {
            var file = new FileInfo(currentOrder.DentalCaseFile.LocalFileName);

            // The condition reads the length of the original file, which never changes, so the
            // loop ends only through the break. Cancelling the dialog or picking a file that is
            // too large opens the dialog again. For example, a 3 GiB file leads to a dialog, and
            // picking a 1.5 GiB file replaces both names and ends the loop. A file of exactly
            // 2147483648 bytes is accepted.
            while (file.Length > 2147483648)
            {
                var openFileDialog = new OpenFileDialog();
                openFileDialog.Multiselect = false;
                openFileDialog.Title = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DIALOG_SELECT_NEW_DENTALCASEFILE);
                openFileDialog.Filter = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DENTALCASEFILE);

                var result = openFileDialog.ShowDialog();

                if (result != null && result.Value)
                {
                    var fi = new FileInfo(openFileDialog.FileName);
                    if (fi.Length <= 2147483648)
                    {
                        currentOrder.DentalCaseFile.FileName = Path.GetFileName(openFileDialog.FileName);
                        currentOrder.DentalCaseFile.LocalFileName = openFileDialog.FileName;
                        break;
                    }
                }
            }

            // The dictionary is keyed by order Uid, so a second call for the same order neither
            // adds its info again nor starts a second upload.
            if (!RuntimeData.OrderUploadInfoDictionary.ContainsKey(currentOrder.Uid))
            {
                RuntimeData.OrderUploadInfoDictionary.Add(currentOrder.Uid, currentOrder.OrderUploadInfo);
                showUploadProgressInDockIcon(currentOrder);
                streamingFileTransferData = Container.Resolve<IStreamingFileTransferData>();

                // The upload is not awaited, so this method returns while the transfer runs.
                // Faults are only logged by the continuation and never reach the caller.
                uploadCaseFileAsync(currentOrder).ContinueWith(t =>
                {
                    if (t.Exception != null)
                    {
                        MessageHandler.LogError("An error occurred in uploadCaseFileTask.", t.Exception);
                    }
                });
            }
        }

        /// <summary>
        /// Adds the order to the cart and, only if that succeeded, submits just this order from the
        /// cart with the user's name and password hash. Returns true only when both steps report
        /// success. Exceptions from either call are shown and make the result false.
        /// </summary>
        protected virtual async Task<bool> addOrderAndSubmitCart(Order order)
        {
            bool result = false;
            var cerecConnectOrderData = Container.Resolve<IOrderData>();

            var atcResult = new AddOrderToCartResult();
            try
            {
                atcResult = await cerecConnectOrderData.AddOrderToCartAsync(order);
            }
            catch (Exception e)
            {
                MessageHandler.HandleException(e, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.ERROR, SiEStringResource.ADD_TO_CART_AND_SEND_FAILED, SiEStringResource.OK);
            }

            if (atcResult.Status == AddOrderToCartResultCode.AddOrderToCartSuccessful)
            {
                // The order is marked complete and show-order is re-enabled once the cart step
                // succeeds, even if the submit that follows fails.
                order.State = OrderState.COMPLETE;
                await portalManagerHub.CallEnableShowOrderAsync(true);

                var scResult = new SubmitCartResult();
                try
                {
                    scResult = await cerecConnectOrderData.SubmitSelectedOrdersFromCartAsync(RuntimeData.User.Username, RuntimeData.UserPasswordHash, new[] { order.Uid });
                }
                catch (Exception e)
                {
                    MessageHandler.HandleException(e, true, MessageBoxEnums.PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.ERROR, SiEStringResource.ADD_TO_CART_AND_SEND_FAILED, SiEStringResource.OK);
                }
                result = scResult.Status == SubmitCartResultCode.SubmitCartSuccessful && atcResult.Status == AddOrderToCartResultCode.AddOrderToCartSuccessful;
            }

            return result;
        }

        /// <summary>
        /// The base refresh runs first. The order list is refreshed only when the culture stored in
        /// runtimeData differs from the incoming one and a list view model exists.
        /// </summary>
        public override async Task RefreshEnvironmentDataAsync(LanreLixPortalEnvironmentData environmentData, IRuntimeData runtimeData)
        {
            await base.RefreshEnvironmentDataAsync(environmentData, runtimeData);

            if (runtimeData.EnvironmentData.Culture != environmentData.m_sCulture)
            {
                if (orderListViewModel != null)
                {
                    // Dispatcher.Invoke with an async lambda returns that lambda's Task. Awaiting
                    // it makes this method wait until the UI refresh on the dispatcher thread has
                    // finished.
                    await Application.Current.Dispatcher.Invoke(async () =>
                    {
                        await orderListViewModel.RefreshUIAsync();
                    });
                }
            }
        }

        /// <summary>
        /// Adds the ortho transitions after the base table. Each entry maps a source state and
        /// event id to a target state and handler. It returns InitializedState, which StartAsync
        /// uses as the active state.
        /// </summary>
        public override State BuildTransitionsTable()
        {
            base.BuildTransitionsTable();

            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.Login), LoginState, onLoginAsync));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.CreateOrderData), CreateOrderDataState, onCreateOrderDataAsync));
            // OpenOrderAsync and StartAsync set ActiveState to StartState before going to the
            // check view, and rely on this transition.
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.CheckOrder), CheckOrderState, onCheckOrder));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));

            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int)States.CreateOrderData), CreateOrderDataState, onCreateOrderDataAsync));
            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));
            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListAsync));

            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int)States.EditOrderData), EditOrderDataState, onEditOrderDataAsync));
            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));

            Transitions.Add(new AsyncTransition(EditOrderDataState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));

            Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));
            Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs((int)States.Start), StartState, onStartAsync));

            // This is the only synchronous Transition in the ortho table. Its handler is not
            // awaited like the async ones.
            Transitions.Add(new Transition(ViewWorkTicketState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListFromWorkticket));
            Transitions.Add(new AsyncTransition(ViewWorkTicketState, new StateEventArgs((int)States.Start), StartState, onStartAsync));

            return InitializedState;
        }

        /// <summary>
        /// Decides whether the portal may close. A forced close cancels uploads that are still
        /// running, re-enables show-order, closes the portal and reports that it cannot be blocked.
        /// Otherwise an INCOMPLETE current order returns WARN, a running upload returns
        /// WARN_CONFIRM, and anything else returns ALLOW.
        /// </summary>
        public override async Task<RequestToDestroyResponse> RequestToDestroyAsync(bool closeForced, bool disconnectFromServer)
        {
            var requestResponse = RequestToDestroyResponse.ALLOW;

            if (closeForced)
            {
                var uploadingUis = RuntimeData.OrderUploadInfoDictionary.Values.Where(ui => ui.UploadState == FileState.Uploading).ToList();
                if (uploadingUis.Count > 0)
                {
                    cancelUploads(uploadingUis);
                }

                await portalManagerHub.CallEnableShowOrderAsync(true);
                await portalManagerHub.CallClosePortalAsync(disconnectFromServer);

                requestResponse = RequestToDestroyResponse.NOTIFIED_NOTBLOCKABLE;
            }
            else
            {
                if (RuntimeData.CurrentOrder != null && RuntimeData.CurrentOrder.State == OrderState.INCOMPLETE)
                {
                    /// default true -> is stated on purchaser-site!
                    requestResponse = RequestToDestroyResponse.WARN;
                }
                else
                {
                    // The incomplete-order warning takes priority, so running uploads are checked
                    // only when there is no INCOMPLETE current order.
                    if (RuntimeData.OrderUploadInfoDictionary.Values.Count(ui => ui.UploadState == FileState.Uploading) > 0)
                    {
                        requestResponse = RequestToDestroyResponse.WARN_CONFIRM;
                    }
                }
            }
            return requestResponse;
        }

        /// <summary>
        /// Order-creation clients go straight to the base start. Otherwise the first call builds
        /// the transition table, stores the order and enters the start state. Later calls either
        /// show a handed-over order in the check view when the portal was in the background, or
        /// return to the order list.
        /// </summary>
        public override async Task<bool> StartAsync(LoginData loginData, Order order, object additionalInformation)
        {
            var retVal = false;

            isCreatingOrder = RuntimeData.ClientType == PortalClientType.CerecConnectOrder;

            if (isCreatingOrder)
            {
                var baseResult = await base.StartAsync(loginData, order, additionalInformation);
                isPortalInBackground = false;
                return baseResult;
            }

            if (!started)
            {
                overrideCursor(true);
                portalManagerHub.ShowWaitingIndicator(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.INITIALIZE_MESSAGE));
                // ActiveState must be set from the built table before any GoToState call, because
                // transitions are looked up from the active state.
                ActiveState = BuildTransitionsTable();

                if (order != null)
                {
                    RuntimeData.CurrentOrder = order;
                }

                started = true;

                await GoToStateStartAsync(loginData);
                retVal = true;

                overrideCursor(false);
            }
            else
            {
                // The container can be empty after the portal was hidden, so the cached list view
                // is put back before any state change.
                if (guiContainerClient != null && guiContainerClient.Children.Count == 0 && purchaserOrderListView != null)
                {
                    guiContainerClient.Children.Add(purchaserOrderListView);
                }

                // An incoming order is shown remotely only when the portal had been sent to the
                // background. Resetting ActiveState to StartState makes the Start to CheckOrder
                // transition available.
                if (order != null && isPortalInBackground)
                {
                    ActiveState = StartState;
                    openedRemotely = true;
                    await GoToStateCheckOrderAsync(order);
                    retVal = true;
                }
                else
                {
                    // Without an incoming order the check view is kept as it is. From any other
                    // state the user goes to the order list, unless already there.
                    if (ActiveState != CheckOrderState)
                    {
                        if(ActiveState != OrderListState)
                            await GoToStateOrderlistAsync(null);
                        openedRemotely = false;
                    }
                }
            }

            // Cleared on every non-creating start, so a later deactivation has to set it again.
            isPortalInBackground = false;
            return retVal;
        }

        /// <summary>
        /// Deactivation first lets the edit view model handle unsaved changes. In creation mode it
        /// then asks before cancelling running uploads and exits only if allowed; otherwise it
        /// hides the portal and drops back to the order list. EditOrderSelected requires an Order
        /// argument.
        /// </summary>
        public override async Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null)
        {
            var incomingOrder = arg as Order;

            switch (actionRequest)
            {
                case StateMachineActionRequest.DeactivationRequested:
                    if (ActiveState == EditOrderDataState)
                    {
                        orderDataViewModel.ShowWaitingIndicator();
                        await orderDataViewModel.HandlePossibleChangesOnExitAsync();
                        orderDataViewModel.HideWaitingIndicator(false);
                    }

                    if (isCreatingOrder)
                    {
                        var proceedWithStateChange = true;
                        var uploadingUis = RuntimeData.OrderUploadInfoDictionary.Values.Where(uploadInfo => uploadInfo.UploadState == FileState.Uploading).ToList();
                        if (uploadingUis.Count > 0)
                        {
                            // Answering no keeps the uploads running and skips the exit, so the
                            // portal stays in its current state.
                            proceedWithStateChange = MessageHandler.ShowYesNoMessageBox(string.Empty, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ORDER_UPLOAD_CANCEL_ON_CLOSE));
                            if (proceedWithStateChange)
                            {
                                cancelUploads(uploadingUis);
                            }
                        }
                        if (proceedWithStateChange)
                        {
                            await GoToStateExitAsync(null);
                        }
                    }
                    else
                    {
                        // The flag is set before hiding so that the next StartAsync with an order
                        // opens it in the check view.
                        isPortalInBackground = true;
                        await portalManagerHub.CallRequestPortalVisibilityAsync(VisibilityMode.Hidden);
                        if (ActiveState == EditOrderDataState || ActiveState == CheckOrderState)
                        {
                            await GoToStateOrderlistAsync(null);
                        }
                    }
                    break;
                case StateMachineActionRequest.EditOrderSelected:
                    if (incomingOrder != null)
                    {
                        await GoToStateEditOrderDataAsync(incomingOrder);
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.EditOrderSelected - arg is null");
                        throw new ArgumentNullException("arg");
                    }
                    break;
                default:
                    await base.HandleStateMachineActionRequestAsync(actionRequest, arg);
                    break;
            }
        }

        /// <summary>
        /// Handles the two exit items here and passes all others to the base class. A
        /// KeyNotFoundException from any of them means the active state had no matching transition,
        /// and it is only logged.
        /// </summary>
        public override async Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
        {
            try
            {
                switch (itemFunction)
                {
                    case SiEPortalStepMenuItemFunction.EXIT_BY_XBUTTON:
                        // RuntimeData.CurrentOrder must be set when this item is used. It is added
                        // only by onCreateOrderDataAsync, after an order was stored.
                        if (RuntimeData.CurrentOrder.State == OrderState.INCOMPLETE)
                        {
                            var confirmBack = MessageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ERROR), PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ORDER_EDIT_CONFIRM_CANCEL));
                            if (confirmBack)
                            {
                                // close the window of portal
                                exitRequested = true;
                                var uploadingUis = RuntimeData.OrderUploadInfoDictionary.Values.Where(ui => ui.UploadState == FileState.Uploading).ToList();
                                // Running uploads are cancelled and the order status is set to
                                // cancelling before the exit, so a cancelled order leaves no
                                // transfer behind.
                                cancelUploads(uploadingUis);
                                portalManagerHub.CallChangeOrderStatus(OrderStatus.CANCELLING);
                                await GoToStateExitAsync(null);
                            }
                            else
                            {
                                // When the user declines, the exit and order-data items are
                                // updated again so the user can continue editing.
                                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.EXIT_BY_XBUTTON, true, false, true, false, false, false, false, null, null);
                                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.ORDER_DATA, true, true, true, false, false, false, null, null, null);
                            }
                        }
                        else
                        {
                            // close the window of portal
                            await GoToStateExitAsync(null);
                        }
                        break;
                    case SiEPortalStepMenuItemFunction.EXIT_BY_BACK_BUTTON:
                        await GoToStateExitAsync(null);
                        break;
                    default:
                        await base.DoStepMenuItemFunctionAsync(itemFunction);
                        break;
                }
            }
            catch (KeyNotFoundException)
            {
                // wrong Transition called
                MessageHandler.LogInfo("wrong Transition called");
            }
        }

        /// <summary>
        /// This workflow does not use 3D preview status. The call is logged and a completed task is
        /// returned.
        /// </summary>
        public override Task Preview3DModelStatusChangedAsync(ModelStatus status)
        {
            MessageHandler.LogWarn("Preview3DModelStatusChanged not valid in this context");
            return Task.FromResult(result: (object)null);
        }

        /// <summary>
        /// Show-order flag changes from outside are ignored here, with a warning logged.
        /// </summary>
        public override Task SetShowOrderFlagAsync(bool showOrderEnabled)
        {
            MessageHandler.LogWarn("SetShowOrderFlag not valid in this context");
            return Task.FromResult(result: (object)null);
        }

        public override void CaseStatusChanged(CaseStatus status)
        {
            MessageHandler.LogWarn("CaseStatusChanged not valid in this context");
        }

        public override void OrderStatusChanged(OrderStatus status)
        {
            MessageHandler.LogWarn("OrderStatusChanged not valid in this context");
        }

        /// <summary>
        /// Forces StartState so that the Start to CheckOrder transition exists whatever the current
        /// state. Any exception while showing the order is logged and returns false.
        /// </summary>
        public override async Task<bool> OpenOrderAsync(Order order)
        {
            MessageHandler.LogDebug("OpenOrderAsync called");

            try
            {
                ActiveState = StartState;
                await GoToStateCheckOrderAsync(order);
                return true;
            }
            catch (Exception)
            {
                MessageHandler.LogInfo(string.Format("Order could not be presented from State {0}", ActiveState));
                return false;
            }
        }

        /// <summary>
        /// Adding new orders this way is not supported in this workflow. The request is logged and
        /// always answered with false.
        /// </summary>
        public override Task<bool> AddNewOrderAsync(Order order)
        {
            MessageHandler.LogWarn("AddNewOrder not specified in OrthoStatesManager");
            return Task.FromResult(result: false);
        }
    }
}
