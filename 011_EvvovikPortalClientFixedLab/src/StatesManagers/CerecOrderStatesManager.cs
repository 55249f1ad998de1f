/*
 * Runs a CEREC Connect ordering client as a state machine. BuildTransitionsTable maps each pair of
 * source state and event to a target state and its handler. StartAsync builds that table, enters
 * the start state and records the order the host hands over. After login, the company is loaded
 * and the order and its restorations are created on the server. The order data screen then leads
 * on to the cart, the in-cart list, submission, editing, checking or exit. Resolved view models
 * get callbacks into this class, so their requests arrive in HandleStateMachineActionRequestAsync
 * and step menu clicks in DoStepMenuItemFunctionAsync. The dental case file upload can start from
 * StartAsync or from createOrderAsync, whichever sees both a server uid and a chosen file; a
 * shared lock and the per-order upload dictionary keep it to one upload per order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Controls;
using Unity;
using Microsoft.Win32;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.GoogleAnalytics;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.Domain.StateMachine.Interface;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.NavigationService.Views;
using SiCommonPortalInterface;
using FenraNo.CustomControls;
using Evvovik.PortalClient.FixedLab.ViewModels;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using PortalMessageBoxType = Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType;

namespace Evvovik.PortalClient.FixedLab.StatesManagers
{
    /// <summary>
    /// Exported through MEF under the IStateManager contract, so the host finds this manager by
    /// that interface.
    /// </summary>
    [Export(typeof(IStateManager))]
    public class CerecOrderStatesManager : StatesManager
    {
        /// <summary>
        /// FileInfo.Length is a long, so this value is compared after widening. A file of exactly
        /// this size passes; only larger ones open the reselect dialog in uploadDentalCaseFile.
        /// </summary>
        private const uint maxDentalCaseFileSize = 2147483648; //2 GB

        // GUI reference
        private ContentControl cerecConnectOrderListView;

        /// <summary>
        /// Created together with its view on the first entry to the order list and reused
        /// afterwards. RefreshEnvironmentDataAsync refreshes the list only when this is set.
        /// </summary>
        private ICerecConnectOrderListViewModel orderListViewModel;

        /// <summary>
        /// Set by onExitAsync and by a confirmed Exit step menu action. StartAsync checks it so
        /// that a dental case file arriving after exit does not start an upload.
        /// </summary>
        private bool exitRequested;

        /// <summary>
        /// Holds the first non-null order passed to StartAsync. It is handed to the order list view
        /// model, and closePortalClientAsync uses it to decide whether closing needs confirmation.
        /// </summary>
        protected Order createdOrder;

        /// <summary>
        /// Used by the create and edit order data screens. The step menu actions GoToOrderList,
        /// SaveSubmitCart and Back save through it, so one of those screens must have set it first.
        /// </summary>
        protected ICerecConnectOrderDataViewModel cerecConnectOrderDataViewModel;

        public override string Product
        {
            get
            {
                var nameParts = Path.GetFileName(Assembly.GetExecutingAssembly().Location).Split('.')[1].Split('@');
                return "CEREC Ortho@" + nameParts[1];
            }
        }

        /// <summary>
        /// Guards the check-and-start of the dental case file upload, which createOrderAsync and
        /// StartAsync both perform on different call paths.
        /// </summary>
        private readonly object uploadLockObject = new object();

        private static string GetResourceString(SiEStringResource resource) => PortalClientResourceManager.Instance.GetResourceString(resource);

        /// <summary>
        /// MEF builds the manager through this constructor, importing each service by its interface
        /// type and passing all of them to the base class.
        /// </summary>
        [ImportingConstructor]
        public CerecOrderStatesManager(
            [Import(typeof (IRuntimeData))] IRuntimeData runtimeData, 
            [Import(typeof(IMessageHandler))]IMessageHandler messageHandler, 
            [Import(typeof(IPortalClientData))]IPortalClientData portalClientData, 
            [Import(typeof(IUnityContainer))]IUnityContainer container,
            [Import(typeof(IPortalManagerHub))] IPortalManagerHub portalManagerHub)
            : base(runtimeData, messageHandler, portalClientData, container, portalManagerHub)
        {
            clientTypes = new List<SiEPortalClientType> { SiEPortalClientType.CerecConnect };
        }

        /// <summary>
        /// Sends the order's restorations to the server one at a time, addressed by order.Uid, so
        /// it must run after the order has a server uid. A failure is reported for that restoration
        /// only, and the loop goes on with the next one.
        /// </summary>
        private async Task createRestorationsAsync(Order order)
        {
            var orderData = Container.Resolve<ICerecConnectOrderData>();
            foreach (var restoration in order.Restorations)
            {
                // Created up front so the status check below has an object to read when the server
                // call throws.
                AddRestorationResult result = new AddRestorationResult();
                try
                {
                    // Every argument is read inside the try. A null Material, MaterialClass,
                    // FinalShade or StumpShade therefore throws here and is reported the same way
                    // as a server failure.
                    result = await orderData.AddRestorationAsync(order.Uid, restoration.RestorationElements.ToArray(), restoration.Type,
                                                                        restoration.Material.Name, restoration.MaterialClass.Name,
                                                                        restoration.Material.Company, restoration.FinalShade.Guide,
                                                                        restoration.FinalShade.Color, restoration.StumpShade.Guide,
                                                                        restoration.StumpShade.Color);
                }
                catch (Exception exception)
                {
                    MessageHandler.HandleException(exception, true, PortalMessageBoxType.Warning, SiEStringResource.Warning,
                                                   SiEStringResource.CreateRestorationsFailed, SiEStringResource.CerecOrderStatesManager,
                                                   true);
                }
                // Only a successful result writes the server id back; otherwise the restoration
                // keeps the Uid it had.
                if (result.Status == AddRestorationResultCode.AddRestorationSuccessful)
                {
                    restoration.Uid = result.RestorationId;
                }
            }
        }

        private void startMessageCenter(System.Guid userId, System.Guid sessionId)
        {
            createMessageCenter(userId, sessionId);
        }

        /// <summary>
        /// Shows upload progress on the host's dock icon. At 100 or more, the progress display is
        /// switched off and the completion text is followed by the order number. Below 100, the
        /// percentage is passed along with an optional remaining-time label. Example: progress 42
        /// with a blank RemainingTime sends (true, 42, "").
        /// </summary>
        private void showUploadProgressInDockIcon(Order order)
        {
            if (order.OrderUploadInfo.UploadProgress >= 100)
            {
                // Joins the resource text and the order number with one space, e.g. text T and
                // order number N give "T N".
                var dockString = String.Format("{0} {1}", GetResourceString(SiEStringResource.ImportComplete), order.OrderNumber);
                portalManagerHub.CallUpdateDockIcon(false, null, dockString);
            }
            else
            {
                // Stays empty when no remaining time is known, so the dock icon then gets an empty
                // label.
                var remainingTimeString = string.Empty;
                if (!string.IsNullOrWhiteSpace(order.OrderUploadInfo.RemainingTime))
                {
                    // The resource string serves as a format string with the remaining time in
                    // slot 0.
                    remainingTimeString = string.Format(GetResourceString(SiEStringResource.AgupStepLabelPhase), order.OrderUploadInfo.RemainingTime);
                }
                portalManagerHub.CallUpdateDockIcon(true, order.OrderUploadInfo.UploadProgress, remainingTimeString);
            }
        }

        /// <summary>
        /// Reacts only while the create order data screen is active. It always reports
        /// RuntimeData.CurrentOrder rather than the sender.
        /// </summary>
        private void currentOrder_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName.Equals("OrderUploadInfo") && ActiveState.Equals(CreateOrderDataState))
            {
                showUploadProgressInDockIcon(RuntimeData.CurrentOrder);
            }
        }

        /// <summary>
        /// Sends a CreateOrderRequest
        /// Saves the order uid and order number in the order when it get the result and then sends restorations.			
        /// </summary>
        /// <param name="order">Order to be created on server. Gets updated if create was success</param>
        /// <returns></returns>
        protected virtual async Task createOrderAsync(Order order)
        {
            // Does nothing once the order has a server uid, so a repeated call neither creates a
            // second order nor resends its restorations.
            if (order.Uid.Equals(Guid.Empty))
            {
                var orderData = Container.Resolve<ICerecConnectOrderData>();
                // If the server call throws, this default result is what reaches the status check
                // below.
                var result = new CreateOrderResult();

                try
                {
                    result = await orderData.CreateOrderAsync();
                }
                catch (Exception exception)
                {
                    MessageHandler.HandleException(exception, true, PortalMessageBoxType.Warning,
                                                   SiEStringResource.Warning, SiEStringResource.CreateOrderFailed,
                                                   SiEStringResource.CerecOrderStatesManager, true);
                }

                // Any status other than success ends in the exception thrown below. Both callers
                // in this class catch and report it, and the order is then left with an empty uid.
                if (result.Status == CreateOrderResultCode.CreateOrderSuccessful)
                {
                    MessageHandler.LogDebug(String.Format("CreateOrderAsync() - received order uid and order number, uid: {0}, number: {1}", result.OrderId, result.OrderNumber));
                    order.Uid = result.OrderId;
                    order.OrderNumber = result.OrderNumber;

                    try
                    {
                        // Restorations go out only after order.Uid is set, because
                        // createRestorationsAsync addresses them by that uid.
                        await createRestorationsAsync(order);
                    }
                    catch (Exception exception)
                    {
                        MessageHandler.HandleException(exception, true, PortalMessageBoxType.Warning,
                                                        SiEStringResource.Warning, SiEStringResource.CreateRestorationsFailed,
                                                        SiEStringResource.CerecOrderStatesManager, true);
                    }

                    // Shares the lock with StartAsync. If a file arrived while the uid was still
                    // empty, StartAsync stored it without uploading, and this block starts the
                    // upload now that the uid exists.
                    lock (uploadLockObject)
                    {
                        // if the user already chose a file for this order to be transferred, start the upload,
                        // otherwise the dialog will show up in the DataView
                        if (!string.IsNullOrWhiteSpace(order.DentalCaseFile.LocalFileName))
                        {
                            MessageHandler.LogDebug(String.Format("createOrderAsync - uploading dental case file for order {0}", RuntimeData.CurrentOrder.Uid));
                            // uploadDentalCaseFile returns as soon as the background transfer has
                            // been started, so the lock is held only briefly.
                            uploadDentalCaseFile(RuntimeData.CurrentOrder);
                        }
                    }
                }
                else
                {
                    MessageHandler.LogWarn(String.Format("CreateOrderFailed, status: {0}", result.Status));
                    throw new Exception(String.Format("Create order failed, status: {0}", result.Status));
                }
            }
        }

        /// <summary>
        /// Only users with the Purchaser role (who edit orders) are allowed to use the portal client
        /// </summary>
        /// <param name="userType"></param>
        /// <returns></returns>
        protected override bool checkLoggedInUserRole(UserRole userRole)
        {
            // HasFlag also accepts a role that combines Purchaser with other flags.
            return userRole.HasFlag(UserRole.Purchaser);
        }

        /// <summary>
        /// createdOrder is set only in StartAsync when an order is received. Closing without an
        /// order or with a finished upload goes ahead; otherwise the user is asked before the base
        /// close runs.
        /// </summary>
        protected override async Task closePortalClientAsync()
        {
            if (createdOrder == null || createdOrder.OrderUploadInfo.UploadState == FileState.UploadCompleted)
            {
                await base.closePortalClientAsync();
            }
            else if (MessageHandler.ShowYesNoMessageBox(GetResourceString(SiEStringResource.Warning),
                GetResourceString(SiEStringResource.ConfirmProductClose)))
            {
                await base.closePortalClientAsync();
            }
        }
        
        /// <summary>
        /// Post-login path: loads the company, sets the session culture, loads translations,
        /// creates the server order and shows the create order data screen. Each step after the
        /// company lookup has its own catch, so a failed culture or translation load still lets the
        /// order be created and shown. If the company lookup fails, nothing further happens and the
        /// active state is left unchanged.
        /// </summary>
        protected override async Task goToFirstStateAfterLoginAsync()
        {
            var customerData = Container.Resolve<ICompanyData>();
            var result = new GetCompanyResult();

            try
            {
                result = await customerData.GetCompanyAsync();
            }
            catch (Exception exception)
            {
                MessageHandler.HandleException(exception, true, PortalMessageBoxType.Warning,
                                                SiEStringResource.Warning, SiEStringResource.GetDentistFailed,
                                                SiEStringResource.CerecOrderStatesManager, true);
            }


            if (result.Status == GetCompanyResultCode.GetCompanySuccessful)
            {
                // Stored so the submit cart dialog can later fill in the purchaser's name and
                // addresses.
                RuntimeData.Company = result.Company;

                // The current order may not be set yet on this path, as in onLoginAsync.
                if (RuntimeData.CurrentOrder != null)
                {
                    RuntimeData.CurrentOrder.Purchaser = result.Company;
                }

                try
                {
                    await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture);
                }
                catch (Exception exception)
                {
                    MessageHandler.HandleException(exception, true, PortalMessageBoxType.Warning,
                                                   SiEStringResource.Warning, SiEStringResource.GetCultureFailed,
                                                   SiEStringResource.CerecOrderStatesManager, true);
                }

                try
                {
                    await loadTranslationListsAsync(RuntimeData);
                }
                catch (Exception exception)
                {
                    MessageHandler.HandleException(exception, true, PortalMessageBoxType.Warning,
                                                   SiEStringResource.Warning, SiEStringResource.LoadEnumTranslationsFailed,
                                                   SiEStringResource.CerecOrderStatesManager, true);
                }

                try
                {
                    // A failed create is caught here. The flow still moves on to the order data
                    // screen, with an order whose uid is still empty.
                    await createOrderAsync(RuntimeData.CurrentOrder);
                }
                catch (Exception exception)
                {
                    MessageHandler.HandleException(exception, true, PortalMessageBoxType.Warning,
                                                    SiEStringResource.Warning, SiEStringResource.CreateOrderFailed,
                                                    SiEStringResource.CerecOrderStatesManager, true);
                }

                await GoToStateCreateOrderDataAsync(RuntimeData.CurrentOrder);
            }
        }

        /// <summary>
        /// After whoever has implemented the View for login, they should call LoginPortalAsync, after that, this method gets called
        /// It gives a feedback if the login was successful or not.
        /// If was successful, it continues with the client.
        /// If not, it resets the form and lets the user try again.
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="eventArgs">arguments of the event</param>
        /// <returns></returns>
        protected virtual async Task onLoginAsync(object sender, StateEventArgs eventArgs)
        {
            // The finally block below hides this indicator and re-enables the login controls
            // whatever happens. That includes exceptions passed through from culture and
            // translation loading.
            loginViewModel.ShowWaitingIndicator();

            try
            {
                var isLoggedIn = await doUserLogin(loginViewModel, false);

                if (isLoggedIn)
                {
                    var customerData = Container.Resolve<ICompanyData>();
                    var result = new GetCompanyResult();

                    try
                    {
                        result = await customerData.GetCompanyAsync();
                    }
                    catch (Exception exception)
                    {
                        MessageHandler.HandleException(exception, true, PortalMessageBoxType.Warning,
                                                       SiEStringResource.Warning, SiEStringResource.GetDentistFailed,
                                                       SiEStringResource.CerecOrderStatesManager, true);
                    }

                    // The message center starts after any successful login, even when the company
                    // lookup then fails.
                    startMessageCenter(RuntimeData.User.Uid, RuntimeData.SessionId);

                    if (result.Status == GetCompanyResultCode.GetCompanySuccessful)
                    {
                        RuntimeData.Company = result.Company;
                        if (RuntimeData.CurrentOrder != null)
                        {
                            RuntimeData.CurrentOrder.Purchaser = result.Company;
                        }

                        if (RuntimeData.AnalyticsEnabled)
                        {
                            portalManagerHub.CallLogDebug("Starting Analytics session");
                            // Analytics starts only after a successful company lookup, and only
                            // when the runtime data enables it.
                            AnalyticsHelper.StartSession(RuntimeData.AnalyticsId, RuntimeData.AnalyticsWebsiteUrl, portalManagerHub, RuntimeData);
                        }

                        // Unlike goToFirstStateAfterLoginAsync, culture and translation errors are not
                        // caught here; they leave the method after the finally below.
                        await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture);

                        await loadTranslationListsAsync(RuntimeData);
                    
                        try
                        {
                            await createOrderAsync(RuntimeData.CurrentOrder);
                        }
                        catch (Exception exception)
                        {
                            MessageHandler.HandleException(exception, true, PortalMessageBoxType.Warning,
                                                            SiEStringResource.Warning, SiEStringResource.CreateOrderFailed,
                                                            SiEStringResource.CerecOrderStatesManager, true);
                        }

                        await GoToStateCreateOrderDataAsync(RuntimeData.CurrentOrder);
                    }
                    else
                    {
                        // Without the company, the user is sent back to the start state, as after
                        // a failed login.
                        ActiveState = StartState;
                    }
                }
                else
                {
                    // A failed login returns to the start state so the login form can be used
                    // again.
                    ActiveState = StartState;
                }
            }
            finally
            {
                loginViewModel.HideWaitingIndicator();
                loginViewModel.EnableControls(true);
            }
        }

        /// <summary>
        /// just call the server uploads it to the server and the go to the list
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="args">arguments of the event</param>
        /// <returns></returns>
        protected virtual async Task onAddToCartAsync(object sender, StateEventArgs args)
        {
            // The parameter must be an Order. Any other type fails the direct cast, and null fails
            // at the log line that follows.
            var orderData = Container.Resolve<ICerecConnectOrderData>();
            var order = (Order)args.Parameter;
            MessageHandler.LogDebug(String.Format("Adding order {0} to cart", order.Uid));

            var addToCartResult = new AddOrderToCartResult();

            try
            {
                addToCartResult = await orderData.AddOrderToCartAsync(order);
                MessageHandler.LogDebug(String.Format("AddToCart result: {0}", addToCartResult.Status));
            }
            catch (Exception exception)
            {
                MessageHandler.HandleException(exception, true, PortalMessageBoxType.Warning,
                                               SiEStringResource.Warning, SiEStringResource.AddToCartFailed,
                                               SiEStringResource.CerecOrderStatesManager, true);
            }

            if (addToCartResult.Status == AddOrderToCartResultCode.AddOrderToCartSuccessful)
            {
                // The local order becomes InCart only after the server confirms the add.
                order.State = OrderState.InCart;
                await portalManagerHub.CallEnableShowOrderAsync(true);
            }
            // The dock icon reports the upload as finished and the list is shown whether or not
            // the cart call succeeded. The null argument makes onOrderListAsync refresh the list
            // instead of showing submitted orders.
            portalManagerHub.CallUpdateDockIcon(false, null, GetResourceString(SiEStringResource.UploadFinished));

            await GoToStateOrderlistAsync(null);
        }

        /// <summary>
        /// On first entry this builds the list view and its view model once, loads the in-cart
        /// orders and hands over createdOrder. Later entries reuse both and re-insert the view if
        /// another screen replaced it. A null parameter then refreshes the list, while a
        /// List&lt;Order&gt; shows the orders just submitted.
        /// </summary>
        protected virtual async Task onOrderListAsync(object sender, StateEventArgs args)
        {            
            portalManagerHub.DeleteStepMenu();
            if (cerecConnectOrderListView == null)
            {
                // Built through the virtual factory, so a subclass can supply a different list
                // view.
                cerecConnectOrderListView = getOrderListView();
                // insert it into the Gui
                guiContainerClient.Children.Clear();
                guiContainerClient.Children.Add(cerecConnectOrderListView);
                orderListViewModel = getViewModel<ICerecConnectOrderListViewModel>();
                orderListViewModel.Initialize();
                cerecConnectOrderListView.DataContext = orderListViewModel;
                // after login, order list state is the first state, so Created order is always null
                // we have to pass the CreatedOrder here, otherwise it gets lost
                orderListViewModel.CreatedOrder = createdOrder;

                // Only orders in the InCart state are loaded on first entry.
                await orderListViewModel.LoadOrdersAsync(new List<OrderState> { OrderState.InCart });
            }
            else
            {
                // some cleanup, esp. if OrderList was called from WorkticketView and the activeState therefore is wrong
                var lastView = guiContainerClient.Children.Cast<System.Windows.UIElement>().FirstOrDefault();
                // Compares the exact type, so a view of any other type in the container, including
                // a subclass from an overridden factory, is replaced by the stored list view.
                if (lastView == null || lastView.GetType() != typeof(CerecConnectOrderListView))
                {
                    // insert it into the Gui
                    guiContainerClient.Children.Clear();
                    guiContainerClient.Children.Add(cerecConnectOrderListView);
                }

                // Any parameter that is not a List<Order>, null included, leads to a plain
                // refresh.
                var submittedOrderList = args.Parameter as List<Order>;
                if (submittedOrderList == null)
                {
                    await orderListViewModel.UpdateOrderListAsync();
                }
                else
                {
                    await orderListViewModel.ShowSubmittedOrdersAsync(submittedOrderList);
                }
            }
            AnalyticsHelper.TrackView("OrderList");
        }
        
        /// <summary>
        /// Opens the submit cart dialog, prefilled with the selected orders and the purchaser's
        /// company data; this needs RuntimeData.Company from a successful company lookup. When the
        /// window closes, the order list shows the submitted orders if any were submitted, and is
        /// refreshed otherwise.
        /// </summary>
        protected virtual void onSubmitCart(object sender, StateEventArgs eventArgs)
        {
            // get needed view model
            var submitOrderCartViewModel = getViewModel<ISubmitCartViewModel>();
            // A parameter that is not a List<Order> reaches the view model as null.
            submitOrderCartViewModel.SetSelectedOrders(eventArgs.Parameter as List<Order>);
            submitOrderCartViewModel.PurchaserCompanyName = RuntimeData.Company.Name; ;
            submitOrderCartViewModel.PurchaserBillingAddress = RuntimeData.Company.BillingAddress;
            submitOrderCartViewModel.PurchaserShippingAddress = RuntimeData.Company.ShippingAddress;

            submitOrderCartViewModel.RetrieveRememberedLoginData();

            // Kept in the modalWindow field so the CloseModalWindow and AddedOrderToCart requests
            // can close it later.
            modalWindow = new ModalWindow {ViewModel = submitOrderCartViewModel};
            modalWindow.Show();
            // The Closed handler is attached after Show. It runs when the window closes later, and
            // only then is OrdersHaveBeenSubmitted read.
            modalWindow.Closed += async (s, e) =>
                {
                    if (submitOrderCartViewModel.OrdersHaveBeenSubmitted)
                    {
                        await GoToStateOrderlistAsync(submitOrderCartViewModel.OrderList);
                    }
                    else
                    {
                        await GoToStateOrderlistAsync(null);
                    }
                };
        }

        /// <summary>
        /// Marks the exit, clears the step menu and client area, resets the host's order status,
        /// re-enables its show order action and asks it to close the portal with disconnect set.
        /// </summary>
        protected virtual async Task onExitAsync(object sender, StateEventArgs args)
        {
            exitRequested = true;
            portalManagerHub.DeleteStepMenu();
            guiContainerClient.Children.Clear();

            portalManagerHub.CallChangeOrderStatus(OrderStatus.None);
            await portalManagerHub.CallEnableShowOrderAsync(true);
            await portalManagerHub.CallClosePortalAsync(true);
        }

        /// <summary>
        /// This factory and the two below are virtual so a subclass can supply other views for the
        /// check, order data and list screens.
        /// </summary>
        protected virtual ContentControl getCheckOrderView()
        {
            return new CheckOrderView();
        }

        /// <summary>
        /// return needed CerecConnectOrderDataView
        /// </summary>
        /// <returns></returns>
        protected virtual ContentControl getCerecConnectOrderDataView()
        {
            return new CerecConnectOrderDataView();
        }

        /// <summary>
        /// return needed CerecConnectOrderListView
        /// </summary>
        /// <returns></returns>
        protected virtual ContentControl getOrderListView()
        {
            return new CerecConnectOrderListView();
        }

        /// <summary>
        /// A null result is returned without the callbacks wired.
        /// </summary>
        protected override T getViewModel<T>()
        {
            // Today's view models carry no Product: this plugin's order data view model is resolved by its
            // type (as 014's OrthoStatesManager does), every other one as the base resolves it.
            T viewModel = typeof(T).IsAssignableFrom(typeof(CerecConnectOrderDataViewModel)) ? (T)(object)Container.Resolve<CerecConnectOrderDataViewModel>() : Container.Resolve<T>();

            // Example: T = ICerecConnectOrderDataViewModel passes the IsAssignableFrom test and
            // gets the concrete CerecConnectOrderDataViewModel. T = ICheckOrderViewModel is
            // resolved by its own type.
            if (viewModel != null)
            {
                // Each view model gets callbacks into this manager. Through them it shows or hides
                // the waiting indicator, asks for state machine actions, updates step menu items,
                // opens files and queries orders and visibility data.
                viewModel.ShowWaitingIndicatorRequested = showWaitingIndicator;
                viewModel.HideWaitingIndicatorRequested = hideWaitingIndicator;
                viewModel.StateMachineActionRequested = HandleStateMachineActionRequestAsync;
                viewModel.UpdateStepMenuItemActionRequested = updateStepMenuItem;
                viewModel.OpenFileRequested = openFile;
                viewModel.GetOrderAsyncRequested = getOrderAsync;
                viewModel.GetCurrentVisibilityRequested = getCurrentVisibility;
                viewModel.GetCurrentShowOrderEnabledFlagRequested = getCurrentShowOrderEnabledFlag;
            }

            return viewModel;
        }

        /// <summary>
        /// Starts the upload of the order's dental case file in the background. It first makes sure
        /// the file is within the size limit, then registers the order's upload info and updates
        /// the dock icon. The add-file and streaming steps run on a task that nothing awaits, so
        /// this method returns before the transfer ends.
        /// </summary>
        protected virtual void uploadDentalCaseFile(Order currentOrder)
        {
            var fileInfo = new FileInfo(currentOrder.DentalCaseFile.LocalFileName);
            // The condition reads the original file's length, so the loop ends only through the
            // break after a file within the limit is chosen. Cancelling the dialog or picking
            // another oversized file reopens it.
            while (fileInfo.Length > maxDentalCaseFileSize)
            {
                // Multiselect is off, so exactly one file name comes back.
                var dialog = new OpenFileDialog {Multiselect = false};
                dialog.Title = GetResourceString(SiEStringResource.OrderUploadSizeLimitationDialogTitle);
                dialog.Filter = GetResourceString(SiEStringResource.OrderUploadSizeLimitationDialogFilter);

                var result = dialog.ShowDialog();
                if (result.HasValue && result.Value)
                {
                    var selectedFileInfo = new FileInfo(dialog.FileName);
                    if (selectedFileInfo.Length <= maxDentalCaseFileSize)
                    {
                        // Both the display name and the local path switch to the newly chosen
                        // file.
                        currentOrder.DentalCaseFile.FileName = Path.GetFileName(dialog.FileName);
                        currentOrder.DentalCaseFile.LocalFileName = dialog.FileName;
                        break;
                    }
                }
            }

            // Keyed by order uid, so the upload starts at most once per order. A later call from
            // StartAsync or createOrderAsync for the same order does nothing.
            if (!RuntimeData.OrderUploadInfoDictionary.ContainsKey(currentOrder.Uid))
            {
                // Registered before the task starts so RequestToDestroyAsync and the exit paths
                // can find this upload by its UploadState.
                RuntimeData.OrderUploadInfoDictionary.Add(currentOrder.Uid, currentOrder.OrderUploadInfo);

                // update dock icon
                showUploadProgressInDockIcon(currentOrder);

                // Resolved here, before the task runs, and captured by the lambda below.
                var fileTransferData = Container.Resolve<IFileTransferData>();
                streamingFileTransferData = Container.Resolve<IStreamingFileTransferData>();

                // StartNew with an async lambda finishes its outer task at the first await, and
                // nothing waits on either task. Errors inside are handled by the catch blocks, not
                // returned to this method.
                Task.Factory.StartNew(async () =>
                    {
                        var result = new AddFileResult();
                        try
                        {
                            result = await fileTransferData.AddDentalCaseFileAsync(currentOrder);
                        }
                        catch (Exception exception)
                        {
                            MessageHandler.HandleException(exception, true, PortalMessageBoxType.Warning,
                                                            SiEStringResource.Warning, SiEStringResource.UploadDentalCaseFileFailed,
                                                            SiEStringResource.CerecOrderStatesManager, true);
                        }
                        // The file content is streamed only after the server has accepted the file
                        // entry. No cancellation token is passed to the stream.
                        if (result.Status == AddFileResultCode.AddFileSuccessful)
                        {
                            try
                            {
                                await streamingFileTransferData.UploadFileAsync(currentOrder.DentalCaseFile, currentOrder, System.Threading.CancellationToken.None);
                            }
                            catch (Exception exception)
                            {
                                MessageHandler.HandleException(exception, true, PortalMessageBoxType.Warning,
                                                                SiEStringResource.Warning, SiEStringResource.UploadOrderFilesFailed,
                                                                SiEStringResource.CerecOrderStatesManager, true);
                            }
                        }
                    });
            }
        }
        
        /// <summary>
        /// get current order from property, initialize the rights in checkbox view, show in editOrderDataView
        /// the sender has to call OrderData.updateOrderData, if user has changed something in OrderData it should be updated			
        /// </summary>
        /// <param name="sender">sender object</param>
        /// <param name="args">arguments of the event</param>
        protected virtual async Task onEditOrderDataAsync(object sender, StateEventArgs args)
        {
            // Every entry creates a new order data view and view model and replaces the view model
            // field. Later step menu saves therefore act on the order being edited.
            var cerecConnectOrderDataView = getCerecConnectOrderDataView();
            // add it explicit to the right GUI container
            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(cerecConnectOrderDataView);
            cerecConnectOrderDataViewModel = getViewModel<ICerecConnectOrderDataViewModel>();

            cerecConnectOrderDataView.DataContext = cerecConnectOrderDataViewModel;
            // The order is set after the view model becomes the DataContext. A parameter that is
            // not an Order arrives as null.
            await cerecConnectOrderDataViewModel.SetOrderAsync(args.Parameter as Order);

            // Cancels downloads when the view goes from visible to hidden, which happens when a
            // later screen change clears guiContainerClient. The handler reads the field when it
            // fires, so it acts on whichever order data view model is current at that moment.
            cerecConnectOrderDataView.IsVisibleChanged += (view, e) =>
                {
                    // Both values are checked for null before the bool casts.
                    if (e.OldValue != null && e.NewValue != null)
                    {
                        var wasVisible = (bool)e.OldValue;
                        if (!((bool)e.NewValue) && wasVisible)
                        {
                            // this view was closed now, if there are file downloads in progress this will cancel these downloads
                            cerecConnectOrderDataViewModel.CancelFileDownloads();
                        }
                    }
                };

            //Enable StepMenuEntries for Wizard mode
            portalManagerHub.DeleteStepMenu();
            // Builds a Back item labelled Close and a confirmable SubmitCart item. Its choices map
            // to GoToOrderList (Save) and OrderCancel (Cancel), both handled in
            // DoStepMenuItemFunctionAsync.
            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.Back, GetResourceString(SiEStringResource.Close), GetResourceImageBrush(SiEImageBrushResource.PortalStepMenu_Back),
                                             "0"); // 0
            portalManagerHub.AddConfirmableStepMenuItem(SiEPortalStepMenuItemFunction.SubmitCart,
                                                        GetResourceString(SiEStringResource.CerecConnectOrderData),
                                                        SiEPortalStepMenuItemFunction.GoToOrderList,
                                                        GetResourceString(SiEStringResource.Save),
                                                        SiEPortalStepMenuItemFunction.OrderCancel,
                                                        GetResourceString(SiEStringResource.Cancel),
                                                        GetResourceImageBrush(SiEImageBrushResource.PortalStepMenu_Close),
                                                        "1", true, false, true, true, true, false, "", null,
                                                        false, false, false, true); // 1			
            AnalyticsHelper.TrackView("EditOrderData");
        }

        /// <summary>
        /// Unlike the edit screen, this keeps one view model across entries. A different order is
        /// set into it, while re-entering with the same order only revalidates it. A new view is
        /// created on every entry and given that view model.
        /// </summary>
        protected virtual async Task onCreateOrderDataAsync(object sender, StateEventArgs args)
        {
            portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.SaveSubmitCart, false, false, true, false, false, false, false);
            if (cerecConnectOrderDataViewModel == null)
            {
                cerecConnectOrderDataViewModel = getViewModel<ICerecConnectOrderDataViewModel>();
            }
            var currentOrder = args.Parameter as Order;
            if (cerecConnectOrderDataViewModel.CurrentOrder != currentOrder)
            {
                await cerecConnectOrderDataViewModel.SetOrderAsync(currentOrder);
            }
            else
            {
                await cerecConnectOrderDataViewModel.ValidateOrderDataAsync();
            }

            var createOrderView = getCerecConnectOrderDataView();
            // The view gets its DataContext and visibility handler before it is added to the
            // client area, the reverse of the order used on the edit screen.
            createOrderView.DataContext = cerecConnectOrderDataViewModel;

            createOrderView.IsVisibleChanged += (view, e) =>
                {
                    if (e.OldValue != null && e.NewValue != null)
                    {
                        var wasVisible = (bool)e.OldValue;
                        if (!((bool)e.NewValue) && wasVisible)
                        {
                            // this view was closed now, if there are file downloads in progress this will cancel these downloads
                            cerecConnectOrderDataViewModel.CancelFileDownloads();
                        }
                    }
                };

            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(createOrderView);

            portalManagerHub.DeleteStepMenu();
            // The menu offers Exit, SubmitCart and SaveSubmitCart. SaveSubmitCart, added with an
            // extra false argument, runs the save-then-add-to-cart path in
            // DoStepMenuItemFunctionAsync.
            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.Exit, GetResourceString(SiEStringResource.GoToChooseProduct),
                                             GetResourceImageBrush(SiEImageBrushResource.PortalStepMenu_Back), "0");

            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.SubmitCart, GetResourceString(SiEStringResource.CerecConnectOrderData), GetResourceImageBrush(SiEImageBrushResource.PortalStepMenu_Close),
                "1", true, false, false, true); // 1

            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.SaveSubmitCart, GetResourceString(SiEStringResource.StatusView), GetResourceImageBrush(SiEImageBrushResource.PortalStepMenu_Next), "2",
                false);
            AnalyticsHelper.TrackView("CreateOrderData");
        }

        protected virtual void onCheckOrder(object sender, StateEventArgs eventArgs)
        {
            //Enable StepMenuEntries for CheckOrder
            portalManagerHub.DeleteStepMenu();
            // The check screen's menu has only Back and a Review item that opens the order in the
            // chat client through the OpenOrderInChat request.
            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.Back, GetResourceString(SiEStringResource.Back), GetResourceImageBrush(SiEImageBrushResource.PortalStepMenu_Back), "0");

            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.OpenOrderInChat, GetResourceString(SiEStringResource.Review), GetResourceImageBrush(SiEImageBrushResource.PortalStepMenu_ViewOrder), "2", isDone: true);

            var checkOrderView = getCheckOrderView();

            // insert it into the Gui
            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(checkOrderView);

            var checkOrderViewModel = getViewModel<ICheckOrderViewModel>();
            checkOrderView.DataContext = checkOrderViewModel;

            // SetOrder must be called after setting the DataContext, since "OnOrderChanged" will get called
            checkOrderViewModel.SetOrder(eventArgs.Parameter as Order);
        }

        /// <summary>
        /// After the base refresh, a culture that differs from the new environment's m_sCulture
        /// makes the order list rebuild its text. Dispatcher.Invoke runs the async lambda on the UI
        /// thread and returns its Task. That Task is awaited, so this method completes after the
        /// refresh. Nothing happens when the list view model does not exist yet.
        /// </summary>
        public override async Task RefreshEnvironmentDataAsync(LanreLixPortalEnvironmentData environmentData, IRuntimeData runtimeData)
        {
            await base.RefreshEnvironmentDataAsync(environmentData, runtimeData);

			if (runtimeData.EnvironmentData.Culture != environmentData.m_sCulture && orderListViewModel != null)
            {
                // AoD - 2606 - Bei Sprachumstellung wird Auftragsliste nicht aktualisiert 
                await System.Windows.Application.Current.Dispatcher.Invoke(async () =>
                {
                    await orderListViewModel.RefreshUIAsync();
                });
            }
        }

        /// <summary>
        /// Each entry pairs a source state and an event number with a target state and its handler;
        /// a state has only the exits listed here. The method returns InitializedState, which
        /// StartAsync makes active before moving to Start. For example, Login is reachable only
        /// from Start and leads only to CreateOrderData or Exit. AddToCart, SubmitCart and
        /// ViewWorkTicket lead back only to OrderList.
        /// </summary>
        public override State BuildTransitionsTable()
        {
            // This is the only transition out of InitializedState.
            Transitions.Add(new AsyncTransition(InitializedState, new StateEventArgs((int)States.Start), StartState, onStartAsync));

            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.Login), LoginState, onLoginAsync));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.CreateOrderData), CreateOrderDataState, onCreateOrderDataAsync));
            Transitions.Add(new Transition(StartState, new StateEventArgs((int)States.CheckOrder), CheckOrderState, onCheckOrder));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));

            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int)States.CreateOrderData), CreateOrderDataState, onCreateOrderDataAsync));
            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));

            Transitions.Add(new AsyncTransition(CreateOrderDataState, new StateEventArgs((int)States.AddToCart), AddToCartState, onAddToCartAsync));
            Transitions.Add(new AsyncTransition(CreateOrderDataState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(CreateOrderDataState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));

            Transitions.Add(new AsyncTransition(AddToCartState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListAsync));

            Transitions.Add(new Transition(OrderListState, new StateEventArgs((int)States.SubmitCart), SubmitCartState, onSubmitCart));
            Transitions.Add(new Transition(OrderListState, new StateEventArgs((int)States.CheckOrder), CheckOrderState, onCheckOrder));
            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int)States.EditOrderData), EditOrderDataState, onEditOrderDataAsync));
            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int)States.ViewWorkTicket), ViewWorkTicketState, onViewWorkTicketAsync));
            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));

            Transitions.Add(new AsyncTransition(EditOrderDataState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(EditOrderDataState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));

            Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs((int)States.OrderList), OrderListState,
                                                onOrderListAsync));
            Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));

            Transitions.Add(new AsyncTransition(SubmitCartState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListAsync));
            // The return from the work ticket uses the synchronous onOrderListFromWorkticket
            // handler instead of onOrderListAsync.
            Transitions.Add(new Transition(ViewWorkTicketState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListFromWorkticket));

            return InitializedState;
        }

        /// <summary>
        /// The first call builds the table, moves to the start state under both waiting indicators,
        /// disables the host's show order action and returns true. Later calls only log and return
        /// false. Every call handles a non-null order: the first becomes the current order, and
        /// later ones can only supply a dental case file.
        /// </summary>
        public override async Task<bool> StartAsync(LoginData loginData, Order order, object additionalInformation)
        {
            var isStarted = false;

            if (!started)
            {
                showWaitingIndicator();

                portalManagerHub.ShowWaitingIndicator(GetResourceString(SiEStringResource.ConnectingToServices));
                // ActiveState becomes InitializedState so GoToStateStartAsync finds the
                // Initialized to Start transition.
                ActiveState = BuildTransitionsTable();
                await GoToStateStartAsync();
                hideWaitingIndicator();
                portalManagerHub.HideWaitingIndicator();
                // Show order stays disabled until a path that calls CallEnableShowOrderAsync(true)
                // runs, such as a successful add to cart, exit, or leaving the order data screen
                // for the list.
                await portalManagerHub.CallEnableShowOrderAsync(false);

                started = true;
                isStarted = true;
            }
            else
            {
                MessageHandler.LogDebug("Start called again in CerecOrderStatesManager");
            }

            if (order != null)
            {
                // The first non-null order is subscribed to, remembered and made current. Its uid
                // may still be empty, since creating it on the server needs a login.
                if (RuntimeData.CurrentOrder == null)
                {
                    // if we have previously received a null order, we have to initialize some things
                    // needs to be removed, otherwise it will fire later, when we close the portalclient
                    order.PropertyChanged += currentOrder_PropertyChanged;
                    // we save it for later, because we may not have a login yet and can't create it at the server
                    createdOrder = order;
                    RuntimeData.CurrentOrder = order;
                    MessageHandler.LogInfoFormat("Received order: {0}", LogHelper.Args(order));
                    foreach (var restoration in order.Restorations)
                    {
                        MessageHandler.LogInfoFormat("Restoration: {0}", LogHelper.Args(restoration));

                        foreach (var restorationElement in restoration.RestorationElements)
                        {
                            MessageHandler.LogInfoFormat("RestorationElement: {0}", LogHelper.Args(restorationElement));
                        }
                    }
                }
                else
                {
                    // A later order contributes only its dental case file, and only when the
                    // current order has none. The upload starts here only if the current order
                    // already has a server uid and exit was not requested. If the uid is still
                    // empty, createOrderAsync starts the upload after creating the order.
                    lock (uploadLockObject)
                    {
                        // if the user already chose a file for this order to be transferred, start the upload,
                        // otherwise the dialog will show up in the DataView
                        if (!string.IsNullOrWhiteSpace(order.DentalCaseFile.LocalFileName))
                        {
                            MessageHandler.LogDebugFormat("Start - dental case file received: {0}", LogHelper.Args(order.DentalCaseFile.LocalFileName));

                            // only start upload if the dental case file hasn't been uploaded yet or if the user canceled it
                            if (string.IsNullOrWhiteSpace(RuntimeData.CurrentOrder.DentalCaseFile.LocalFileName))
                            {
                                RuntimeData.CurrentOrder.DentalCaseFile = order.DentalCaseFile;

                                if (!RuntimeData.CurrentOrder.Uid.Equals(Guid.Empty) && !exitRequested)
                                {
                                    MessageHandler.LogDebug(String.Format("Start - uploading dental case file for order {0}", RuntimeData.CurrentOrder.Uid));
                                    uploadDentalCaseFile(RuntimeData.CurrentOrder);
                                }
                            }
                        }
                    }
                }
            }

            return isStarted;
        }

        /// <summary>
        /// Check if user wants to close the portalClient
        /// </summary>
        /// <param name="closeForced"></param>
        /// <param name="disconnectFromServer"></param>
        /// <returns></returns>
        public override async Task<RequestToDestroyResponse> RequestToDestroyAsync(bool closeForced, bool disconnectFromServer)
        {
            // default
            var result = RequestToDestroyResponse.Ok;

            // The checks run in order. A forced close cancels running uploads, closes the portal
            // and reports Destroyed. Otherwise an order in state None can be destroyed even while
            // uploads run, running uploads give UploadsRunning, and anything else stays Ok. The
            // non-forced path needs RuntimeData.CurrentOrder to be set.
            if (closeForced)
            {
                // Only uploads in the Uploading state are cancelled.
                var activeUploads = RuntimeData.OrderUploadInfoDictionary.Values.Where(ui => ui.UploadState == FileState.Uploading).ToList();
                if (activeUploads.Count > 0)
                {
                    cancelUploads(activeUploads);
                }

                // Re-enables show order and passes disconnectFromServer on to the host's close
                // call.
                await portalManagerHub.CallEnableShowOrderAsync(true);
                await portalManagerHub.CallClosePortalAsync(disconnectFromServer);
                result = RequestToDestroyResponse.Destroyed;
            }
            else if (RuntimeData.CurrentOrder.State == OrderState.None)
            {
                result = RequestToDestroyResponse.CanBeDestroyed;
            }
            else if (RuntimeData.OrderUploadInfoDictionary.Values.Count(ui => ui.UploadState == FileState.Uploading) > 0)
            {
                result = RequestToDestroyResponse.UploadsRunning;
            }

            return result;
        }

        /// <summary>
        /// Handle stateMachineAction request
        /// </summary>
        /// <param name="actionRequest"></param>
        /// <param name="arg"></param>		
        public override async Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null)
        {
            // The as cast turns a non-Order argument into null, so the order-based cases below
            // then throw ArgumentNullException.
            var order = arg as Order;
            switch (actionRequest)
            {
                case StateMachineActionRequest.LoginRequested:
                    await GoToStateLoginAsync();
                    break;
                case StateMachineActionRequest.ClosePortalRequested:
                    await GoToStateExitAsync();
                    break;
                case StateMachineActionRequest.LogoutRequested:
                    await logoutPortalAndClose();
                    break;
                case StateMachineActionRequest.PortalCloseForcedRequested:
                    {
                        // Confirmation is asked only while uploads are running. Answering no
                        // leaves the uploads running and the state unchanged.
                        var isContinueExit = true;
                        var activeUploads = RuntimeData.OrderUploadInfoDictionary.Values.Where(uploadInfo => uploadInfo.UploadState == FileState.Uploading).ToList();

                        if (activeUploads.Count > 0)
                        {
                            isContinueExit = MessageHandler.ShowYesNoMessageBox(string.Empty, GetResourceString(SiEStringResource.ConfirmProductClose));

                            if (isContinueExit)
                            {
                                cancelUploads(activeUploads);
                            }
                        }

                        if (isContinueExit)
                        {
                            await GoToStateExitAsync();
                        }
                    }
                    break;
                case StateMachineActionRequest.OrderlistStateEntered:
                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.SubmitCart, true, true, true, false, false, false, true);
                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.SaveSubmitCart, true, false, true, false, false, false, false);
                    break;
                case StateMachineActionRequest.CreateOrderDataStateEntered:
                    portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.SaveSubmitCart, false, false, true, false, false, false, false);
                    break;
                case StateMachineActionRequest.SubmitCartRequested:
                    // A null or non-list argument is rejected with ArgumentException.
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
                case StateMachineActionRequest.CloseModalWindow:
                    // This case and AddedOrderToCart both rely on modalWindow having been set by
                    // onSubmitCart.
                    if (modalWindow.IsVisible) { modalWindow.Close(); }
                    break;
                case StateMachineActionRequest.AddedOrderToCart:
                    if (modalWindow.IsVisible) { modalWindow.Close(); }
                    break;
                case StateMachineActionRequest.OpenOrderInChat:
                    if (order != null)
                    {
                        showWaitingIndicator();
                        await portalManagerHub.CallShowOrderAsync(order, PortalClientType.Chat);
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.OpenOrderInChat - arg is null");
                        throw new ArgumentNullException("arg");
                    }
                    break;
                case StateMachineActionRequest.EditOrderSelected:
                    if (order != null)
                    {
                        showWaitingIndicator();
                        await GoToStateEditOrderDataAsync(order);
                        hideWaitingIndicator();
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.EditOrderSelected - arg is null");
                        throw new ArgumentNullException("arg");
                    }
                    break;
                case StateMachineActionRequest.ViewOrderSelected:
                    if (order != null)
                    {
                        showWaitingIndicator();
                        await GoToStateCheckOrderAsync(order);
                        hideWaitingIndicator();
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.ViewOrderSelected - arg is null");
                        throw new ArgumentNullException("arg");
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
                        MessageHandler.LogWarn("StateMachineActionRequest.ShowWorkticketRequested - arg is null");
                        throw new ArgumentNullException("arg");
                    }
                    break;
                case StateMachineActionRequest.WorkticketStateEntered:
                    {
                        // The work ticket case and the back-to-list case differ only in the first
                        // Back argument and the last SubmitCart argument.
                        portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.Back, true, null, null, null, null, null, false);
                        portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.SubmitCart, true, true, true, false, false, false, true);
                        break;
                    }
                case StateMachineActionRequest.OrderlistStateFromWorkticketEntered:
                    {
                        portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.Back, false, null, null, null, null, null, false);
                        portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.SubmitCart, true, true, true, false, false, false, false);
                        break;
                    }
                default:
                    // Any request not listed above throws.
                    throw new ArgumentOutOfRangeException("actionRequest");
            }
        }

        /// <summary>
        /// Handle stepMenuActions, depending on fromState and order
        /// App configuration may determine some actions
        /// </summary>
        /// <param name="itemFunction"></param>
        /// <returns></returns>
        public override async Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
        {
            // A KeyNotFoundException from any action is logged as a wrong transition and
            // swallowed. Other exceptions reach the caller.
            try
            {                
                switch (itemFunction)
                {
                    case SiEPortalStepMenuItemFunction.Exit:
                        // Exit asks for confirmation only while the current order is in state
                        // None. Confirming cancels running uploads and resets the host's order
                        // status before exiting. Declining re-enables the Exit and SubmitCart
                        // items. Orders in any other state exit directly.
                        if (RuntimeData.CurrentOrder.State == OrderState.None)
                        {
                            if (
                                MessageHandler.ShowYesNoMessageBox(
                                    GetResourceString(SiEStringResource.Warning),
                                    GetResourceString(SiEStringResource.ConfirmationDialogMessage)))
                            {
                                exitRequested = true;

                                var activeUploads = RuntimeData.OrderUploadInfoDictionary.Values.Where(
                                    ui => ui.UploadState == FileState.Uploading).ToList();
                                cancelUploads(activeUploads);

                                portalManagerHub.CallChangeOrderStatus(OrderStatus.None);
                                await GoToStateExitAsync();
                            }
                            else
                            {
                                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.Exit, true, false, true, false, false, false, false);
                                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.SubmitCart, true, true, true, false, false, false, false);
                            }
                        }
                        else
                        {
                            await GoToStateExitAsync();
                        }
                        break;
                    case SiEPortalStepMenuItemFunction.GoToOrderList:
                        showWaitingIndicator();
                        // Saves through the order data view model before leaving for the list, so
                        // an order data screen must have been shown first.
                        await cerecConnectOrderDataViewModel.UpdateOrderAsync();
                        await portalManagerHub.CallEnableShowOrderAsync(true);
                        await GoToStateOrderlistAsync(null);
                        hideWaitingIndicator();
                        break;
                    case SiEPortalStepMenuItemFunction.ShowOrderStatusView:
                        showWaitingIndicator();
                        await GoToStateCheckOrderAsync(RuntimeData.CurrentOrder);
                        hideWaitingIndicator();
                        break;
                    case SiEPortalStepMenuItemFunction.SaveSubmitCart:
                        showWaitingIndicator();

                        await cerecConnectOrderDataViewModel.UpdateOrderAsync();

                        // Closing the case and resetting the order status happen after the save
                        // and before the add-to-cart transition. That transition's handler adds
                        // the order to the cart and then shows the order list.
                        portalManagerHub.CallCloseCase();
                        portalManagerHub.CallChangeOrderStatus(OrderStatus.None);

                        hideWaitingIndicator();
                        await GoToStateAddToCartAsync(RuntimeData.CurrentOrder);
                        break;
                    case SiEPortalStepMenuItemFunction.OrderCancel:
						//Messagebox is already shown in SubmitCartViewModel.cs
                        showWaitingIndicator();
                        await portalManagerHub.CallEnableShowOrderAsync(true);
                        await GoToStateOrderlistAsync(null);
                        hideWaitingIndicator();
                        break;
                    case SiEPortalStepMenuItemFunction.Back:
                        if (ActiveState == EditOrderDataState)
                        {
                            // Only the edit screen checks for pending changes. The user may save
                            // them, and InitializePropertiesAsync runs either way before the list
                            // is shown.
                            if (cerecConnectOrderDataViewModel.HasPendingChanges)
                            {
                                if (MessageHandler.ShowYesNoMessageBox(GetResourceString(SiEStringResource.Warning), GetResourceString(SiEStringResource.ConfirmationSaveDialogMessage)))
                                {
                                    await cerecConnectOrderDataViewModel.UpdateOrderAsync();
                                }
                                await cerecConnectOrderDataViewModel.InitializePropertiesAsync();
                            }
                        }

                        showWaitingIndicator();
                        await GoToStateOrderlistAsync(null);
                        hideWaitingIndicator();
                        break;
                    default:
                        // Unknown step menu functions are only logged.
                        MessageHandler.LogWarn(String.Format("{0} not in range", itemFunction));
                        break;
                }
            }
            catch (KeyNotFoundException)
            {
                MessageHandler.LogInfo("wrong Transition called");
            }
        }

        public override Task Preview3DModelStatusChangedAsync(ModelStatus status)
        {
            // This host notification and the three below it have no use here: each only logs a
            // warning, and the async ones return completed tasks.
            MessageHandler.LogWarn("Preview3DModelStatusChanged not valid in this context");
            return Task.FromResult<object>(null);
        }

        public override Task SetShowOrderFlagAsync(bool showOrderEnabled)
        {
            MessageHandler.LogWarn("SetShowOrderFlag not valid in this context");
            return Task.FromResult<object>(null);
        }

        public override void CaseStatusChanged(CaseStatus status)
        {
            MessageHandler.LogWarn("CaseStatusChanged not valid in this context");
        }

        public override void OrderStatusChanged(OrderStatus status)
        {
            MessageHandler.LogWarn("OrderStatusChanged not valid in this context");
        }

        public override async Task<bool> OpenOrderAsync(Order order)
        {
            MessageHandler.LogDebug("OpenOrderAsync called");
            try
            {
                // Setting StartState directly makes the Start to CheckOrder transition apply
                // whatever state was active. Any exception during that transition makes the method
                // return false.
                ActiveState = StartState;
                await GoToStateCheckOrderAsync(order);
                return true;
            }
            catch (Exception)
            {
                MessageHandler.LogInfo(String.Format("Order could not be presented from State {0}", ActiveState));
                return false;
            }
        }

        public override Task<bool> AddNewOrderAsync(Order order)
        {
            // Always returns false without changing any state.
            MessageHandler.LogWarn("AddNewOrder not specified in CerecOrderStatesManager");
            return Task.FromResult(false);
        }
    }
}
