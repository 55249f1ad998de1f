/*
 * Runs the ortho order workflow as a state machine: it adds its own transitions on top of the base
 * order-sending table and fills guiContainerClient with the view for each state. Login and the
 * first step after login fetch the company, set the session culture and translation lists, then go
 * to create-order-data, check-order or the order list, depending on RuntimeData.CurrentOrder.
 * Creating an order gets a server id, then adds restorations and image catalogs, and starts a
 * background upload of the dental case file tracked in RuntimeData.OrderUploadInfoDictionary.
 * StartAsync hands model-acquisition clients to the base flow; other clients build the table once
 * and reuse the cached order list view later. The handlers share RuntimeData, the cached views and
 * view models, and the flags openedRemotely, isPortalInBackground and isCreatingOrder.
 */
using AutoMapper;
using SiCommonPortalInterface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.GoogleAnalytics;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.NavigationService.Views;
using Microsoft.Practices.Unity;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using static Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;

namespace Evvovik.PortalClient.InfrastructureService
{
    /// <summary> for ortho projects </summary>
    public class OrthoStatesManager : OrderSendingStatesManager
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="OrthoStatesManager" /> class.
        /// </summary>
        /// <param name="runtimeData">The runtime data.</param>
        /// <param name="messageHandler">The message handler.</param>
        /// <param name="portalClientData">The portal client data.</param>
        /// <param name="container">The container.</param>
        /// <param name="portalManagerHub">The portal manager hub.</param>
        public OrthoStatesManager(IRuntimeData runtimeData, IMessageHandler messageHandler,
            IPortalClientData portalClientData, IUnityContainer container, IPortalManagerHub portalManagerHub)
            : base(runtimeData, messageHandler, portalClientData, container, portalManagerHub)
        {
        }

        #region protected properties

        /// <summary>
        /// Stays null until the first order-list entry, which creates and initializes it; later
        /// entries reuse it. RefreshEnvironmentDataAsync checks for null before using it.
        /// </summary>
        protected override IOrderListViewModel orderListViewModel { get; set; }

        /// <summary>
        /// Set by StartAsync from the client type, true only for ModelAcquisition clients. It
        /// decides whether BackSelected exits the workflow or sends the portal to the background.
        /// </summary>
        protected virtual bool isCreatingOrder { get; set; }

        #endregion protected properties

        #region protected methods

        /// <summary>
        /// Sends the order's restorations one at a time in list order. A failed call is reported
        /// through HandleException and the loop moves on to the next restoration. Only restorations
        /// whose call returns Ok get the server id written into Uid; the others keep the Uid they
        /// had. order.Uid must already hold the server id, which createOrderAsync sets before it
        /// calls this method.
        /// </summary>
        private async Task createRestorationsAsync(Order order)
        {
            // Resolved once and reused for every restoration in the loop.
            var cerecConnectOrderData = Container.Resolve<IOrderData>();
            foreach (var restoration in order.Restorations)
            {
                // Created before the call so the status check below has an object to read even
                // when AddRestorationAsync throws.
                var result = new AddRestorationResult();
                try
                {
                    // Material, material class, company, final and stump shades and meta info go
                    // to the service as separate values. Any of these being null on a restoration
                    // throws here, and the catch below handles it like a failed call.
                    result = await cerecConnectOrderData.AddRestorationAsync(order.Uid, restoration.RestorationElements.ToArray(), restoration.Type,
                        restoration.Material.Name, restoration.MaterialClass.Name, restoration.Material.Company,
                        restoration.FinalShade.Guide, restoration.FinalShade.Color, restoration.StumpShade.Guide,
                        restoration.StumpShade.Color, restoration.MetaInfo);
                }
                catch (Exception e)
                {
                    MessageHandler.HandleException(e, true, PortalMessageBoxType.OK, SiEStringResource.Context_Order,
                        SiEStringResource.Error_AddRestoration_Failed,
                        SiEStringResource.MessageBoxTitle_Error);
                }

                // Any status other than Ok leaves the restoration unchanged, with no further
                // message beyond what the catch showed.
                if (result.Status == AddRestorationResultCode.Ok)
                {
                    restoration.Uid = result.RestorationId;
                }
            }
        }

        /// <summary>
        /// Sends all image catalogs of the order in one call. A null or empty ImageCatalogs list
        /// skips the call entirely.
        /// </summary>
        private async Task createImageCatalogsAsync(Order order)
        {
            var orderData = Container.Resolve<IOrderData>();

            if (order.ImageCatalogs != null && order.ImageCatalogs.Count > 0)
            {
                try
                {
                    var result = await orderData.AddImageCatalogsAsync(order.Uid, order.ImageCatalogs.ToArray());
                    // The returned status is only logged; a non-Ok status is not reported to the
                    // user and does not stop the caller.
                    MessageHandler.LogDebug(string.Format("AddImageCatalogs returns: {0}", result.Status));
                }
                catch (Exception exception)
                {
                    MessageHandler.HandleException(exception, true, PortalMessageBoxType.OK, SiEStringResource.Context_Order,
                        SiEStringResource.Error_AddImageCatalogs_Failed,
                        SiEStringResource.MessageBoxTitle_Error);
                }
            }
        }
        /// <summary>
        /// Called from onLoginAsync after a successful user login, before the company result is
        /// checked.
        /// </summary>
        private void startMessageCenter(Guid userId, Guid sessionId)
        {
            createMessageCenter(userId, sessionId);
        }
        /// <summary>
        /// Puts the order passed as the event parameter into the cart and then always returns to
        /// the order list. The parameter is cast directly, so a parameter that is not an Order
        /// throws InvalidCastException before anything is sent. On Ok the order is marked Sent and
        /// show-order is enabled on the hub; on failure the user sees the error box and still lands
        /// on the order list.
        /// </summary>
        protected override async Task onAddToCartAsync(object sender, StateEventArgs args)
        {
            var order = (Order)args.Parameter;
            MessageHandler.LogDebug(string.Format("Adding order {0} to cart", order.Uid));
            // Created up front so the status check can run after a thrown call.
            var addToCartResult = new AddOrderToCartResult();
            try
            {
                addToCartResult = await Container.Resolve<IOrderData>().AddOrderToCartAsync(order);
                MessageHandler.LogDebug(string.Format("AddToCart result: {0}", addToCartResult.Status));
            }
            catch (Exception exception)
            {
                MessageHandler.HandleException(exception, true, PortalMessageBoxType.OK,
                    SiEStringResource.Context_Order, SiEStringResource.Error_AddToCart_Failed,
                    SiEStringResource.MessageBoxTitle_Error);
            }


            if (addToCartResult.Status == AddOrderToCartResultCode.Ok)
            {
                order.State = OrderState.Sent;
                await portalManagerHub.CallEnableShowOrderAsync(true);
            }

            // Runs whether or not the cart add succeeded, so the dock icon is reset to the
            // new-orders text in both cases.
            portalManagerHub.CallUpdateDockIcon(false, null,
                PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.Common_NewOrders));
            await GoToStateOrderlistAsync(null);
        }

        /// <summary>
        /// Only the first order in the list is put into the cart and submitted, but the whole list
        /// is then shown in the order list. A null or non-list parameter logs an error and changes
        /// no view. An empty list makes the index throw ArgumentOutOfRangeException.
        /// </summary>
        protected override async Task onAddToCartAndSubmitAsync(object sender, StateEventArgs args)
        {
            var listOfSubmittedOrders = args.Parameter as List<Order>;
            var result = listOfSubmittedOrders != null;

            if (result)
                result = await addOrderAndSubmitCart(
                    listOfSubmittedOrders[0]); // even though we have a list as parameter we submit one order in cerecconnect

            if (result)
            {
                portalManagerHub.DeleteStepMenu();

                // On the first visit the list view and its view model are created, wired together
                // and given createdOrder; later visits reuse both.
                if (cerecConnectOrderListView == null)
                {
                    cerecConnectOrderListView = getOrderListView();
                    guiContainerClient.Children.Clear();
                    guiContainerClient.Children.Add(cerecConnectOrderListView);

                    orderListViewModel = getViewModel<ICerecConnectOrderListViewModel>();
                    orderListViewModel.Initialize();
                    cerecConnectOrderListView.DataContext = orderListViewModel;
                    orderListViewModel.CreatedOrder = createdOrder;
                    await orderListViewModel.ShowSubmittedOrdersAsync(listOfSubmittedOrders);
                }
                else
                {
                    // Only the first child of the container is checked. If another view is
                    // currently shown there, the cached list view is put back in its place.
                    var view = guiContainerClient.Children.Cast<UIElement>().FirstOrDefault();

                    if (view == null || view.GetType() != typeof(CerecConnectOrderListView))
                    {
                        guiContainerClient.Children.Clear();
                        guiContainerClient.Children.Add(cerecConnectOrderListView);
                    }

                    // Same object as listOfSubmittedOrders, read again from the event parameter.
                    var orders = args.Parameter as List<Order>;
                    await orderListViewModel.ShowSubmittedOrdersAsync(orders);
                }

                AnalyticsHelper.TrackView("OrderList");
            }
            else
            {
                MessageHandler.LogError("Ortho: AddToCart or Submit failed.");
            }
        }

        /// <summary>
        /// Opens an order for editing. Show-order is turned off, a fresh edit view from
        /// getEnterOrderDataView replaces the container content, and the shared orderDataViewModel
        /// is created only if missing. Then the step menu is rebuilt with Back and a confirmable
        /// Exit.
        /// </summary>
        protected override async Task onEditOrderDataAsync(object sender, StateEventArgs args)
        {
            await portalManagerHub.CallEnableShowOrderAsync(false);

            var orderDataView = getEnterOrderDataView();
            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(orderDataView);

            // The view model survives across entries, so it keeps state from a previous create or
            // edit until SetOrderAsync replaces the order.
            if (orderDataViewModel == null) orderDataViewModel = getViewModel<IOrderDataViewModel>();

            orderDataView.DataContext = orderDataViewModel;

            // The `as` cast yields null for a parameter that is not an Order, and that null
            // becomes the current order and is passed to SetOrderAsync.
            RuntimeData.CurrentOrder = args.Parameter as Order;
            // set order on viewmodel of OrderDataView
            await orderDataViewModel.SetOrderAsync(RuntimeData.CurrentOrder);

            // A new handler is attached on each entry. It cancels running file downloads when the
            // view goes from visible to hidden, so leaving the edit view stops downloads it
            // started.
            orderDataView.IsVisibleChanged += delegate(object view, DependencyPropertyChangedEventArgs e)
            {
                // The event values are boxed bools; the null checks guard the casts.
                if (e.OldValue != null && e.NewValue != null)
                    if ((bool)e.OldValue == true && (bool)e.NewValue == false)
                        orderDataViewModel.CancelFileDownloads();
            };

            // The menu is cleared first so only the items added below are shown for this state.
            portalManagerHub.DeleteStepMenu();
            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.Back,
                                             PortalClientResourceManager.Instance.GetResourceString(
                    SiEStringResource.Common_Back),
                PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.Big_back), "0", true,
                false, false, false, true);
            // Exit asks for confirmation: the Apply choice maps to SaveOrderData and the Cancel
            // choice maps to None, so confirming Exit saves the order data.
            portalManagerHub.AddConfirmableStepMenuItem(SiEPortalStepMenuItemFunction.Exit,
                PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.Common_Exit),
                SiEPortalStepMenuItemFunction.None,
                PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.Button_Apply),
                SiEPortalStepMenuItemFunction.SaveOrderData,
                PortalClientResourceManager.Instance.GetResourceString(
                    SiEStringResource.Button_Cancel),
                PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.Big_Exit), "0", true,
                true, false, false, true, false, "", null, true,
                true, false, true);

            AnalyticsHelper.TrackView("EditOrderData");
        }

        /// <summary>
        /// Shows the order-data entry view for a new order. The Copy menu item is hidden and
        /// disabled while loading. A new order gets a default return date and is loaded into the
        /// shared view model; re-entering with the same order only revalidates it. At the end the
        /// step menu is rebuilt with Cancel, Exit and Apply (Copy).
        /// </summary>
        protected override async Task onCreateOrderDataAsync(object sender, StateEventArgs args)
        {
            showWaitingIndicator();
            portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.Copy, itemEnabled: false, 
                itemVisible: false, itemConfirmable: true, subItemMode: false, barHidden: false, 
                changeFunction: false, newFunction: null, timeformat: null, inCapMode: false);

            if (orderDataViewModel == null)
                orderDataViewModel = getViewModel<IOrderDataViewModel>();

            var startState = args.Parameter as Order;
            // A different order, including the first entry, is loaded. If it is the order the view
            // model already holds, the entered data is kept and only revalidated.
            if (orderDataViewModel.CurrentOrder != startState)
            {
                if (startState.ReturnDate == null)
                {
                    // Fills a missing return date with today plus DefaultTime. For example, a
                    // DefaultTime of 17:00 gives today at 17:00. The kind is set to Unspecified,
                    // so the value carries no local or UTC meaning.
                    startState.ReturnDate = DateTime.SpecifyKind(DateTime.Now.Date.Add(orderDataViewModel.DefaultTime),
                        DateTimeKind.Unspecified);
                }

                await orderDataViewModel.SetOrderAsync(startState);
                // The company's anonymization default is applied only when a new order is loaded,
                // so a user's change survives revalidation of the same order.
                orderDataViewModel.AnonymizeData = RuntimeData.User.Company.AnonymizePatientByDefault;
            }
            else
            {
                // validate last order
                await orderDataViewModel.ValidateOrderDataAsync();
            }

            // The data context is set before the view is added to the container below.
            var orderDataView = getEnterOrderDataView();
            orderDataView.DataContext = orderDataViewModel;

            // Same download-cancelling handler as in onEditOrderDataAsync, attached on every
            // entry.
            orderDataView.IsVisibleChanged += delegate(object view, DependencyPropertyChangedEventArgs e)
            {
                if (e.OldValue != null && e.NewValue != null)
                    if ((bool)e.OldValue == true && (bool)e.NewValue == false)
                        orderDataViewModel.CancelFileDownloads();
            };

            // Replaces whatever view the container held with the entry view.
            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(orderDataView);

            portalManagerHub.DeleteStepMenu();

            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.Cancel,
                PortalClientResourceManager.Instance.GetResourceString(
                    SiEStringResource.Common_Cancel),
                PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.Big_back), "0", true,
                false, false, false, true);
            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.Exit,
                PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.Common_Exit),
                PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.Big_Exit), "0", true,
                false, false, true, true);

            // Copy is added back under the Apply text, replacing the item hidden at the start of
            // this handler.
            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.Copy,
                PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.Common_Apply),
                PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.Big_ok2), "0", false,
                false, false, false, true);

            // Only reached when nothing above throws; an exception leaves the waiting indicator
            // shown.
            hideWaitingIndicator();

            AnalyticsHelper.TrackView("CreateOrderData");
        }

        /// <summary>
        /// Restoration data has no ortho step. Because the method is async, the exception ends up
        /// in the returned task rather than being thrown at the call.
        /// </summary>
        protected override async Task onCreateRestorationData(object sender, StateEventArgs args)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Shows an order for checking. The first menu item is Close when the order was opened
        /// remotely and Back otherwise. The second item sets the order status to manufacturing.
        /// </summary>
        protected override async Task onCheckOrder(object sender, StateEventArgs eventArgs)
        {
            portalManagerHub.DeleteStepMenu();

            portalManagerHub.AddStepmenuItem(openedRemotely ? SiEPortalStepMenuItemFunction.Close : SiEPortalStepMenuItemFunction.Back,
                                            PortalClientResourceManager.Instance.GetResourceString(
                    SiEStringResource.Common_Cancel),
                PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.Big_back), "0", true,
                false, false, false, true);

            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.SetOrderStatusManufactoring,
                PortalClientResourceManager.Instance.GetResourceString(
                    SiEStringResource.WorkTicket_OrderProcessed_OkButton),
                PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.OkArrowRight), "0", true,
                true, false, false, true);

            // A new check view is created on each entry, and the view model comes from
            // getViewModel.
            var view = new OrthoCheckOrderView();
            var viewModel = getViewModel<ICheckOrderViewModel>();
            view.DataContext = viewModel;
            // The indicator is shown before the view is placed and hidden only after SetOrder
            // finishes loading the order.
            viewModel.ShowWaitingIndicator();

            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(view);

            var order = eventArgs.Parameter as Order;
            // The current order is replaced before loading, so other handlers see the order being
            // checked.
            RuntimeData.CurrentOrder = order;
            await viewModel.SetOrder(order);

            viewModel.HideWaitingIndicator(true);
        }

        /// <summary>
        /// Creates the order on the server only when it has no id yet (Guid.Empty); an order with
        /// an id is left untouched. On Ok it stores the id and number, adds restorations and image
        /// catalogs, and starts the case file upload. Any other status is logged and raised as an
        /// Exception, which onLoginAsync catches. When CreateOrderAsync itself throws, the error
        /// box is shown and the status of the pre-made result decides which branch runs next.
        /// </summary>
        protected override async Task createOrderAsync(Order order)
        {
            if (order.Uid.Equals(Guid.Empty))
            {
                var createOrderResult = new CreateOrderResult();

                try
                {
                    createOrderResult = await Container.Resolve<IOrderData>().CreateOrderAsync();
                }
                catch (Exception exception)
                {
                    MessageHandler.HandleException(exception, true, PortalMessageBoxType.OK,
                        SiEStringResource.Context_Order,
                        SiEStringResource.Error_CreateOrder_Failed,
                        SiEStringResource.MessageBoxTitle_Error);
                }

                if (createOrderResult.Status == CreateOrderResultCode.Ok)
                {
                    MessageHandler.LogDebug(
                        string.Format(
                            "CreateOrderAsync() - received order uid and order number, uid: {0}, number: {1}",
                            createOrderResult.OrderId, createOrderResult.OrderNumber));

                    // The id must be set before the restoration and catalog calls, which send
                    // order.Uid to the service.
                    order.Uid = createOrderResult.OrderId;
                    order.OrderNumber = createOrderResult.OrderNumber;

                    try
                    {
                        // The catch also covers errors outside the service call inside
                        // createRestorationsAsync, such as a null Restorations list.
                        await createRestorationsAsync(order);
                    }
                    catch (Exception exc)
                    {
                        MessageHandler.HandleException(exc, true, PortalMessageBoxType.OK,
                            SiEStringResource.Context_Order,
                            SiEStringResource.Error_AddRestoration_Failed,
                            SiEStringResource.MessageBoxTitle_Error);
                    }

                    try
                    {
                        // Catalog failures are reported but do not stop the upload step below.
                        await createImageCatalogsAsync(order);
                    }
                    catch (Exception exc)
                    {
                        MessageHandler.HandleException(exc, true, PortalMessageBoxType.OK,
                            SiEStringResource.Context_Order,
                            SiEStringResource.Error_AddImageCatalogs_Failed,
                            SiEStringResource.MessageBoxTitle_Error);
                    }

                    // Holding uploadLockObject makes concurrent upload starts that take the same
                    // lock run one after another. This keeps the dictionary check and add inside
                    // uploadDentalCaseFile together.
                    lock (uploadLockObject)
                    {
                        // DentalCaseFile must not be null. An empty or whitespace local file name
                        // means there is nothing to upload and the step is skipped. The name is
                        // read from the passed order, while the upload runs for
                        // RuntimeData.CurrentOrder; onLoginAsync passes the current order, so both
                        // are the same object there.
                        if (!string.IsNullOrWhiteSpace(order.DentalCaseFile.LocalFileName))
                        {
                            MessageHandler.LogDebug(
                                $"createOrderAsync - uploading dental case file for order {RuntimeData.CurrentOrder.Uid}");
                            uploadDentalCaseFile(RuntimeData.CurrentOrder);
                        }
                    }
                }
                else
                {
                    MessageHandler.LogWarn(string.Format("CreateOrderFailed, status: {0}", createOrderResult.Status));
                    throw new Exception(string.Format("Create order failed, status: {0}", createOrderResult.Status));
                }
            }
        }

        /// <summary>
        /// Accepts any role value with the Operator bit set, whatever other bits are set. For
        /// example, Operator combined with another flag returns true, and a value without Operator
        /// returns false.
        /// </summary>
        protected override bool checkLoggedInUserRole(UserRole userRole)
        {
            return userRole.HasFlag(UserRole.Operator);
        }

        /// <summary>
        /// Runs after an existing session is reused. It loads the company; on success it sets
        /// culture and translations, stores the company and may start analytics, then routes by the
        /// current order's state. On failure it re-enables the login controls and returns to the
        /// start state.
        /// </summary>
        protected override async Task goToFirstStateAfterLoginAsync()
        {
            var getCompanyData = Container.Resolve<ICompanyData>();
            var getCompanyResult = new GetCompanyResult();

            try
            {
                getCompanyResult = await getCompanyData.GetCompanyAsync();
            }
            catch (Exception exception)
            {
                MessageHandler.HandleException(exception, true, PortalMessageBoxType.OK,
                    SiEStringResource.Context_Order,
                    SiEStringResource.Error_GetCompany_Failed,
                    SiEStringResource.MessageBoxTitle_Error);
            }

            if (getCompanyResult.Status == GetCompanyResultCode.Ok)
            {
                await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture);
                await loadTranslationListsAsync(RuntimeData);
                RuntimeData.Company = getCompanyResult.Company;

                if (RuntimeData.AnalyticsEnabled)
                    AnalyticsHelper.StartSession(RuntimeData.AnalyticsId, RuntimeData.AnalyticsWebsiteUrl,
                        portalManagerHub, RuntimeData);

                // Orders in Check, Restoration, Uploaded or Sent state open straight into the
                // check view with openedRemotely set, which makes the check view's first menu item
                // Close. Orders in any other state, or no current order, go to the order list.
                if (RuntimeData.CurrentOrder != null)
                {
                    switch (RuntimeData.CurrentOrder.State)
                    {
                        case OrderState.Check:
                        case OrderState.Restoration:
                        case OrderState.Uploaded:
                        case OrderState.Sent:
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
                // The null-conditional guards the case where no login view model exists yet.
                loginViewModel?.EnableControls(true);
                await GoToStateStartAsync(null);
            }
        }

        /// <summary>
        /// Handles the Login transition. It logs in as operator, starts the message center, loads
        /// the company and sets the operator role filter. It then either creates the pending
        /// current order and opens its data entry, or goes to the order list. Any failed login or
        /// company load sets ActiveState back to StartState directly, without running a transition
        /// handler. The waiting indicator is hidden and the controls are re-enabled on every path.
        /// </summary>
        protected virtual async Task onLoginAsync(object sender, StateEventArgs eventArgs)
        {
            loginViewModel.ShowWaitingIndicator();
            var withLastCompany = false;
            if (eventArgs != null)
                withLastCompany = eventArgs.Parameter != null && (bool)eventArgs.Parameter;

            //login as Operator
            if (await doUserLogin(loginViewModel, withLastCompany))
            {
                // request company details
                var getCompanyData = Container.Resolve<ICompanyData>();
                var getCompanyResult = new GetCompanyResult();

                try
                {
                    getCompanyResult = await getCompanyData.GetCompanyAsync();
                }
                catch (Exception exception)
                {
                    MessageHandler.HandleException(exception, true, PortalMessageBoxType.OK,
                        SiEStringResource.Context_Order,
                        SiEStringResource.Error_GetCompany_Failed,
                        SiEStringResource.MessageBoxTitle_Error);
                }

                // Started after a successful login whether or not the company request succeeded.
                startMessageCenter(RuntimeData.User.Uid, RuntimeData.SessionId);

                if (getCompanyResult.Status == GetCompanyResultCode.Ok)
                {
                    RuntimeData.Company = getCompanyResult.Company;

                    // set in RuntimeData
                    RuntimeData.UserRoleFilter = UserRole.Operator;

                    if (RuntimeData.AnalyticsEnabled)
                    {
                        portalManagerHub.CallLogDebug("Starting Analytics session");
                        AnalyticsHelper.StartSession(RuntimeData.AnalyticsId, RuntimeData.AnalyticsWebsiteUrl,
                            portalManagerHub, RuntimeData);
                    }

                    // Culture and translation lists are set before any view for the order is
                    // shown.
                    await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture);
                    await loadTranslationListsAsync(RuntimeData);

                    if (RuntimeData.CurrentOrder != null)
                    {
                        try
                        {
                            // The logged-in company becomes the purchaser before the order is
                            // created on the server.
                            RuntimeData.CurrentOrder.Purchaser = getCompanyResult.Company;
                            // Throws when the server rejects the creation; the catch reports it.
                            await createOrderAsync(RuntimeData.CurrentOrder);
                        }
                        catch (Exception exception)
                        {
                            MessageHandler.HandleException(exception, true, PortalMessageBoxType.OK,
                                SiEStringResource.Context_Order,
                                SiEStringResource.Error_CreateOrder_Failed,
                                SiEStringResource.MessageBoxTitle_Error);
                        }

                        // Runs even when creation failed above, so the entry view opens with an
                        // order that may still have an empty id.
                        await GoToStateCreateOrderDataAsync(RuntimeData.CurrentOrder);
                    }
                    else
                    {
                        await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture);
                        await loadTranslationListsAsync(RuntimeData);
                        await GoToStateOrderlistAsync(null);
                    }

                    // Marks login input as done only on the successful company path.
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

            loginViewModel.HideWaitingIndicator(true);
            loginViewModel.EnableControls(true);
        }

        /// <summary>
        /// Shows the order list. The first entry creates the view and view model and loads orders
        /// in state Sent. Later entries put the cached view back if needed, then either refresh it
        /// or show the orders passed as a List&lt;Order&gt; parameter.
        /// </summary>
        protected override async Task onOrderListAsync(object sender, StateEventArgs args)
        {
            portalManagerHub.DeleteStepMenu();

            if (cerecConnectOrderListView == null)
            {
                cerecConnectOrderListView = getOrderListView();
                guiContainerClient.Children.Clear();
                guiContainerClient.Children.Add(cerecConnectOrderListView);

                orderListViewModel = getViewModel<ICerecConnectOrderListViewModel>();
                orderListViewModel.Initialize();
                cerecConnectOrderListView.DataContext = orderListViewModel;
                orderListViewModel.CreatedOrder = createdOrder;
                // Only the Sent state is requested on the first load.
                await orderListViewModel.LoadOrdersAsync(new List<OrderState> { OrderState.Sent });
            }
            else
            {
                var view = guiContainerClient.Children.Cast<UIElement>().FirstOrDefault();

                if (view == null || view.GetType() != typeof(CerecConnectOrderListView))
                {
                    guiContainerClient.Children.Clear();
                    guiContainerClient.Children.Add(cerecConnectOrderListView);
                }

                var orders = args.Parameter as List<Order>;

                // A null parameter, or one that is not a List<Order>, refreshes the existing list
                // instead of replacing it.
                if (orders == null)
                    await orderListViewModel.UpdateOrderListAsync();
                else
                    await orderListViewModel.ShowSubmittedOrdersAsync(orders);
            }

            // Hides an indicator that a caller such as HandleStateMachineActionRequestAsync may
            // have shown.
            hideWaitingIndicator();

            AnalyticsHelper.TrackView("OrderList");
        }

        /// <summary>
        /// Starts the background upload of the order's case file. Files over 2147483648 bytes
        /// (2^31, 2 GiB; exactly that size is allowed) make the user pick another file in a loop
        /// until a small enough one is chosen. Cancelling the dialog leaves tooBig true, so the
        /// dialog opens again. The upload starts only once per order id.
        /// </summary>
        protected override void uploadDentalCaseFile(Order currentOrder)
        {
            var fileInfo = new FileInfo(currentOrder.DentalCaseFile.LocalFileName);
            var tooBig = fileInfo.Length > 2147483648L;

            while (tooBig)
            {
                var choseFile = new Microsoft.Win32.OpenFileDialog();
                choseFile.Multiselect = false;
                choseFile.Title = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.BoxTitle_LargeFileSelect);
                choseFile.Filter = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.BoxTitle_LargeFileFilter);

                var result = choseFile.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    var fileInfoAlternate = new FileInfo(choseFile.FileName);
                    tooBig = fileInfoAlternate.Length > 2147483648L;
                    if (!tooBig)
                    {
                        // FileName keeps only the name part, and LocalFileName keeps the full path
                        // used for reading.
                        currentOrder.DentalCaseFile.FileName = Path.GetFileName(choseFile.FileName);
                        currentOrder.DentalCaseFile.LocalFileName = choseFile.FileName;
                    }
                }
            }

            // An order id already in the dictionary means its upload was started before, so the
            // call does nothing. This keeps one upload per order.
            if (!RuntimeData.OrderUploadInfoDictionary.ContainsKey(currentOrder.Uid))
            {
                RuntimeData.OrderUploadInfoDictionary.Add(currentOrder.Uid, currentOrder.OrderUploadInfo);
                showUploadProgressInDockIcon(currentOrder);

                // set up fileTransferService-instance
                streamingFileTransferData = Container.Resolve<IStreamingFileTransferData>();
                // Not awaited, so the method returns while the upload runs. The continuation only
                // logs a fault; the task result is not used anywhere else in this method.
                var uploadCaseFileTask = uploadCaseFileAsync(currentOrder).ContinueWith(t =>
                {
                    if (t.Exception != null)
                    {
                        MessageHandler.LogError("An error occurred in uploadCaseFileTask.", t.Exception);
                    }
                });
            }
        }

        /// <summary>
        /// Puts the order in the cart and then submits just that order, using the user name and
        /// stored password hash. It returns true only when both calls return Ok. The order is
        /// marked Sent and show-order is enabled right after the cart add, even if the submit later
        /// fails. Each failed call shows the same submit-failed error box.
        /// </summary>
        protected virtual async Task<bool> addOrderAndSubmitCart(Order order)
        {
            var result = false;
            var cerecConnectOrderData = Container.Resolve<IOrderData>();
            var atcResult = new AddOrderToCartResult();

            try
            {
                atcResult = await cerecConnectOrderData.AddOrderToCartAsync(order);
            }
            catch (Exception exception)
            {
                MessageHandler.HandleException(exception, true, PortalMessageBoxType.OK,
                    SiEStringResource.Context_Order,
                    SiEStringResource.Error_SubmitCart_Failed,
                    SiEStringResource.MessageBoxTitle_Error);
            }

            if (atcResult.Status == AddOrderToCartResultCode.Ok)
            {
                order.State = OrderState.Sent;
                await portalManagerHub.CallEnableShowOrderAsync(true);

                var scResult = new SubmitCartResult();

                try
                {
                    scResult = await cerecConnectOrderData.SubmitSelectedOrdersFromCartAsync(RuntimeData.User.Username,
                        RuntimeData.UserPasswordHash, new[] { order.Uid });
                }
                catch (Exception exception)
                {
                    MessageHandler.HandleException(exception, true, PortalMessageBoxType.OK,
                        SiEStringResource.Context_Order,
                        SiEStringResource.Error_SubmitCart_Failed,
                        SiEStringResource.MessageBoxTitle_Error);
                }

                // A thrown submit leaves scResult at its initial status, which decides the result
                // here.
                result = scResult.Status == SubmitCartResultCode.Ok && atcResult.Status == AddOrderToCartResultCode.Ok;
            }

            return result;
        }
        #endregion protected methods

        #region public methods

        /// <summary>
        /// Runs the base refresh, then compares the culture in runtimeData with the culture in the
        /// new environment data. If they differ and a list view model exists, the list UI is
        /// refreshed on the UI thread. The awaited Dispatcher.Invoke returns the lambda's task, so
        /// the refresh finishes before this method completes.
        /// </summary>
        public override async Task RefreshEnvironmentDataAsync(LanreLixPortalEnvironmentData environmentData, IRuntimeData runtimeData)
        {
            await base.RefreshEnvironmentDataAsync(environmentData, runtimeData);

            if (runtimeData.EnvironmentData.Culture != environmentData.m_sCulture && orderListViewModel != null)
            {
                await Application.Current.Dispatcher.Invoke(async () =>
                {
                    await orderListViewModel.RefreshUIAsync();
                });
            }
        }

        /// <summary>
        /// Adds the ortho transitions after the base table. Each entry maps a source state and an
        /// action id to a target state and the handler run on the move. The returned
        /// InitializedState becomes ActiveState in StartAsync.
        /// </summary>
        public override State BuildTransitionsTable()
        {
            // initialize the basic states and transitions
            base.BuildTransitionsTable();

            // Start can lead to Login, OrderList, CreateOrderData, CheckOrder or Exit.
            // OpenOrderAsync and StartAsync reset to StartState to reach CheckOrder through the
            // transition below.
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)StateActions.Login), LoginState,
                onLoginAsync));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)StateActions.OrderList),
                OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)StateActions.CreateOrderData),
                CreateOrderDataState, onCreateOrderDataAsync));
            // Start at CheckOrder - override transition from Start ...
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)StateActions.CheckOrder),
                CheckOrderState, onCheckOrder));

            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)StateActions.Exit), ExitState,
                onExitAsync));

            // After Login the workflow goes to data entry, the order list or exit.
            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int)StateActions.CreateOrderData),
                CreateOrderDataState, onCreateOrderDataAsync));
            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int)StateActions.Exit), ExitState,
                onExitAsync));
            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int)StateActions.OrderList),
                OrderListState, onOrderListAsync));

            // From the list only edit and exit are registered here; other moves come from the base
            // table.
            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int)StateActions.EditOrderData),
                EditOrderDataState, onEditOrderDataAsync));
            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int)StateActions.Exit), ExitState,
                onExitAsync));

            Transitions.Add(new AsyncTransition(EditOrderDataState, new StateEventArgs((int)StateActions.Exit),
                ExitState, onExitAsync));

            Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs((int)StateActions.OrderList),
                OrderListState, onOrderListAsync));
            Transitions.Add(
                new AsyncTransition(CheckOrderState, new StateEventArgs((int)StateActions.Exit), ExitState, onExitAsync));
            Transitions.Add(
                new AsyncTransition(CheckOrderState, new StateEventArgs((int)StateActions.Start), StartState, onStartAsync));

            // A synchronous Transition, unlike the async ones around it.
            Transitions.Add(new Transition(ViewWorkTicketState, new StateEventArgs((int)StateActions.OrderList),
                OrderListState, onOrderListFromWorkticket));
            Transitions.Add(new AsyncTransition(ViewWorkTicketState, new StateEventArgs((int)StateActions.Start),
                StartState, onStartAsync));

            return InitializedState;
        }


        /// <summary>
        /// Decides whether the portal may close, checking in this order. A forced close cancels
        /// running uploads, re-enables show-order, closes the portal and returns Allowed. Otherwise
        /// a current order still in CreateOrder returns Postponed. Otherwise any running upload
        /// returns UploadInProgress, and the rest return NotAllowed. For example, an unforced close
        /// with no current order and one upload running gives UploadInProgress.
        /// </summary>
        public override async Task<RequestToDestroyResponse> RequestToDestroyAsync(bool closeForced, bool disconnectFromServer)
        {
            var answer = RequestToDestroyResponse.NotAllowed;

            if (closeForced)
            {
                // cancel all running uploads
                var runningUploads =
                    RuntimeData.OrderUploadInfoDictionary.Values.Where(
                        ui => ui.UploadState == FileState.Uploading).ToList();
                // cancelUploads is only called when something is actually uploading.
                if (runningUploads.Count > 0)
                    cancelUploads(runningUploads);

                await portalManagerHub.CallEnableShowOrderAsync(true);
                await portalManagerHub.CallClosePortalAsync(disconnectFromServer);
                answer = RequestToDestroyResponse.Allowed;
            }
            else if (RuntimeData.CurrentOrder != null && RuntimeData.CurrentOrder.State == OrderState.CreateOrder)
            {
                answer = RequestToDestroyResponse.Postponed;
            }
            else if (RuntimeData.OrderUploadInfoDictionary.Values.Count(ui => ui.UploadState == FileState.Uploading) > 0)
            {
                answer = RequestToDestroyResponse.UploadInProgress;
            }

            return answer;
        }


        /// <summary>
        /// Model-acquisition clients set isCreatingOrder and use the base start. Other clients
        /// build the transition table on the first call and go to the start state with the login
        /// data. Later calls restore the cached list view, open a passed order for checking when
        /// the portal was in the background, or return to the order list. The return value is true
        /// for the first start and the check-order path; the order-list path returns false.
        /// </summary>
        public override async Task<bool> StartAsync(LoginData loginData, Order order, object additionalInformation)
        {
            var retVal = false;
            // Read again on every call, so a change of client type between calls switches the
            // flow.
            isCreatingOrder = RuntimeData.ClientType == PortalClientType.ModelAcquisition;

            if (isCreatingOrder)
            {
                retVal = await base.StartAsync(loginData, order, additionalInformation);
            }
            else
            {
                if (!started)
                {
                    showWaitingIndicator();
                    portalManagerHub.ShowWaitingIndicator(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.Common_DownloadOrder));
                    // The table is built only once, guarded by started.
                    ActiveState = BuildTransitionsTable();
                    // The passed order becomes the current order before the start transition runs,
                    // so the login flow can create it.
                    if (order != null)
                        RuntimeData.CurrentOrder = order;
                    started = true;

                    await GoToStateStartAsync(loginData);
                    retVal = true;
                    hideWaitingIndicator();

                }
                else
                {
                    // Re-adds the cached list view when the container was emptied while the portal
                    // was hidden.
                    if (guiContainerClient != null && guiContainerClient.Children.Count == 0 && cerecConnectOrderListView != null)
                        guiContainerClient.Children.Add(cerecConnectOrderListView);

                    // if there was an open order_request, we have to check it out immediatly
                    if (order != null && isPortalInBackground)
                    {
                        // Reset to StartState so the Start to CheckOrder transition can be taken.
                        ActiveState = StartState;
                        openedRemotely = true;
                        await GoToStateCheckOrderAsync(order);
                        retVal = true;
                    }
                    else if (ActiveState != CheckOrderState)
                    {
                        // Stays on the current view when the order list is already active;
                        // otherwise it navigates there.
                        if (ActiveState != OrderListState)
                            await GoToStateOrderlistAsync();
                        openedRemotely = false;
                    }
                }

                // The flag is cleared on every path, including the base start.
                isPortalInBackground = false;
            }

            isPortalInBackground = false;

            return retVal;
        }


        /// <summary>
        /// BackSelected and EditOrderSelected are handled here; every other request goes to the
        /// base class.
        /// </summary>
        public override async Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null)
        {
            var parameter = arg as Order;

            switch (actionRequest)
            {
                case StateMachineActionRequest.BackSelected:
                    // Pending edits are handled before the view is left.
                    if (ActiveState == EditOrderDataState)
                        await orderDataViewModel.HandlePossibleChangesOnExitAsync();

                    // While creating an order, running uploads need a yes/no confirmation. Yes
                    // cancels them and exits, no keeps the current state. With no running uploads
                    // the workflow exits directly.
                    if (isCreatingOrder)
                    {
                        var cancelUploads = true;
                        var runningUploads = RuntimeData.OrderUploadInfoDictionary.Values
                            .Where(uploadInfo => uploadInfo.UploadState == FileState.Uploading).ToList();
                        if (runningUploads.Count > 0)
                        {
                            cancelUploads = MessageHandler.ShowYesNoMessageBox(string.Empty,
                                PortalClientResourceManager.Instance.GetResourceString(
                                    SiEStringResource.Common_Confirm_CancelUploads));

                            if (cancelUploads)
                                this.cancelUploads(runningUploads);
                        }

                        if (cancelUploads)
                            await GoToStateExitAsync();
                    }
                    else
                    {
                        // For other clients Back hides the portal partly instead of closing it.
                        // The edit and check views return to the order list, so reopening shows
                        // the list.
                        isPortalInBackground = true;
                        await portalManagerHub.CallRequestPortalVisibilityAsync(VisibilityMode.OnlyPartly);
                        if (ActiveState == EditOrderDataState || ActiveState == CheckOrderState)
                            await GoToStateOrderlistAsync();
                    }

                    break;

                case StateMachineActionRequest.EditOrderSelected:
                    // The order comes from arg via an `as` cast, so a null or non-Order arg logs a
                    // warning and throws ArgumentNullException.
                    if (parameter != null)
                    {
                        showWaitingIndicator();
                        await GoToStateEditOrderDataAsync(parameter);
                        hideWaitingIndicator();
                    }
                    else
                    {
                        MessageHandler.LogWarn(
                            $"{nameof(StateMachineActionRequest)}.{nameof(StateMachineActionRequest.EditOrderSelected)} - {nameof(arg)} is null");
                        throw new ArgumentNullException(nameof(arg));
                    }

                    break;

                default:
                    await base.HandleStateMachineActionRequestAsync(actionRequest, arg);
                    break;
            }
        }


        /// <summary>
        /// Close exits. Cancel during order creation asks for confirmation; yes cancels uploads,
        /// reports Rejected and exits, and no restores the Cancel and Exit items. Cancel in any
        /// other state exits directly. Other functions go to the base class. A KeyNotFoundException
        /// from any branch is logged as info and not rethrown.
        /// </summary>
        public override async Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
        {
            try
            {
                switch (itemFunction)
                {
                    case SiEPortalStepMenuItemFunction.Close:
                        await GoToStateExitAsync(null);
                        break;

                    case SiEPortalStepMenuItemFunction.Cancel:
                        // RuntimeData.CurrentOrder must not be null here.
                        if (RuntimeData.CurrentOrder.State == OrderState.CreateOrder)
                        {
                            if (MessageHandler.ShowYesNoMessageBox(
                                PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.Context_Order),
                                PortalClientResourceManager.Instance.GetResourceString(
                                    SiEStringResource.MessageBox_ExitOrder_Confirm)))
                            {
                                // Set before uploads are cancelled and the exit transition runs.
                                exitRequested = true;
                                // cancel all running uploads
                                var runningUploads =
                                    RuntimeData.OrderUploadInfoDictionary.Values.Where(
                                        ui => ui.UploadState == FileState.Uploading).ToList();
                                cancelUploads(runningUploads);
                                // The host is told the order was rejected before the exit
                                // transition.
                                portalManagerHub.CallChangeOrderStatus(OrderStatus.Rejected);

                                await GoToStateExitAsync(null);
                            }
                            else
                            {
                                // restore changes
                                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.Cancel, itemEnabled: true,
                                    itemVisible: false, itemConfirmable: true, subItemMode: false, barHidden: false,
                                    changeFunction: false, newFunction: null, timeformat: null, inCapMode: false);
                                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.Exit, itemEnabled: true,
                                    itemVisible: null, itemConfirmable: true, subItemMode: false, barHidden: false,
                                    changeFunction: false, newFunction: null, timeformat: null, inCapMode: null);
                            }
                        }
                        else
                        {
                            await GoToStateExitAsync(null);
                        }

                        break;

                    default:
                        await base.DoStepMenuItemFunctionAsync(itemFunction);
                        break;
                }
            }
            catch (KeyNotFoundException)
            {
                MessageHandler.LogInfo($"wrong {nameof(Transition)} called");
            }
        }

        /// <summary>
        /// Ortho has no 3D preview, so this only logs and returns an already completed task.
        /// </summary>
        public override Task Preview3DModelStatusChangedAsync(ModelStatus status)
        {
            MessageHandler.LogWarn($"{nameof(Preview3DModelStatusChanged)} not valid in this context");
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Logs only; the show-order flag is not stored.
        /// </summary>
        public override Task SetShowOrderFlagAsync(bool showOrderEnabled)
        {
            MessageHandler.LogWarn($"{nameof(SetShowOrderFlag)} not valid in this context");
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Logs only and ignores the status.
        /// </summary>
        public override void CaseStatusChanged(CaseStatus status)
        {
            MessageHandler.LogWarn($"{nameof(CaseStatusChanged)} not valid in this context");
        }

        /// <summary>
        /// Logs only and ignores the status.
        /// </summary>
        public override void OrderStatusChanged(OrderStatus status)
        {
            MessageHandler.LogWarn($"{nameof(OrderStatusChanged)} not valid in this context");
        }

        /// <summary>
        /// Resets to StartState so the check-order transition applies from any current state. Any
        /// exception during the transition is logged at info level and returns false instead of
        /// propagating.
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
                MessageHandler.LogInfo($"Order could not be presented from State {ActiveState}");
                return false;
            }
        }

        /// <summary>
        /// Adding a new order is not done in this workflow; the method always returns false without
        /// touching the order.
        /// </summary>
        public override Task<bool> AddNewOrderAsync(Order order)
        {
            MessageHandler.LogWarn($"AddNewOrder not specified in {nameof(OrthoStatesManager)}");
            return Task.FromResult<bool>(false);
        }

        #endregion public methods
    }
}
