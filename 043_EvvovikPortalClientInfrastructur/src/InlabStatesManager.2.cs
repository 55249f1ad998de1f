/*
 * Runs the lab-side portal client as a state machine. BuildTransitionsTable links pairs of states
 * to handlers that swap the main view, rebuild the hub step menu and load order data. StartAsync,
 * OpenOrderAsync, the step menu callbacks and the action requests from the hub move the client
 * between states. Case files download in the background, and each download's
 * CancellationTokenSource is tracked in a list and in a "last" field: a new download cancels the
 * one before it, and a forced close cancels them all. Handlers share ActiveState,
 * RuntimeData.CurrentOrder, returnToStateByCancel and the view models, so several of them expect
 * CheckOrder to have run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Practices.Unity;
using Microsoft.Win32;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.GoogleAnalytics;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Nova;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.NavigationService.Views;
using SiCommonPortalInterface;
using System.ComponentModel;
using System.IO;
using File = Evvovik.PortalClient.Domain.Model.File;

namespace Evvovik.PortalClient.InfrastructureService
{
    /// <summary>
    /// Adds the receiver-side states (check order, check impression, accept or decline, order
    /// model, open case file) on top of the order-sending flow of the base class.
    /// </summary>
    public class InlabStatesManager : OrderSendingStatesManager
    {
        /// <summary>
        /// Replaced on every OrderModel entry by onOrderModel; OnCompanyAccountUpdated reads it
        /// only while OrderModelState is the active state.
        /// </summary>
        private IPurchaseOrderModelViewModel purchaseOrderModelViewModel;
        /// <summary>
        /// Created on the first AcceptOrder entry and then kept; its comment stays in step with
        /// checkOrderViewModel through the two CommentChanged callbacks set up in onCheckOrder and
        /// onAcceptOrder.
        /// </summary>
        protected IAcceptOrDeclineOrderViewModel acceptOrDeclineOrderViewModel;
        /// <summary>
        /// Created on the first CheckOrder entry and reused after that. onAcceptOrder and the back
        /// step menu items read CommentOfReceiver from it, so those paths need CheckOrder to have
        /// been entered at least once.
        /// </summary>
        protected ICheckOrderViewModel checkOrderViewModel;
        /// <summary>
        /// Holds one source per running case file download. downloadCaseFileAsync adds the source
        /// when it starts and removes it when it ends, and RequestToDestroyAsync cancels every
        /// source still listed.
        /// </summary>
        private List<CancellationTokenSource> downloadCaseFileCancellationTokenSources =
            new List<CancellationTokenSource>();
        /// <summary>
        /// Source of the most recent download. Starting the next download cancels this one first.
        /// The field is cleared when its own download ends, unless a newer download has replaced
        /// it.
        /// </summary>
        private CancellationTokenSource lastCaseFileDownloadCancellationTokenSource;
        /// <summary>
        /// Taken from runtimeData.GuiControlClient in the constructor. The check order, accept and
        /// order model views are placed here, while the list, restoration data and case file views
        /// use guiContainerClient.
        /// </summary>
        private readonly System.Windows.Controls.Panel guiContainer;
        /// <summary>
        /// Time the current download began; TransferTimeHelper measures the remaining-time estimate
        /// from this point.
        /// </summary>
        private DateTime caseFileDownloadStart;
        /// <summary>
        /// Bytes already on disk when the current download started, so a resumed download bases its
        /// progress on the remaining part only (see the example in
        /// updateStepMenuDentalCaseFileTransferProgress).
        /// </summary>
        private long caseFileAlreadyDownloadedBytes;
        /// <summary>
        /// Last case status reported by the hub, set in StartAsync and CaseStatusChanged. The
        /// CheckImpression step menu item is enabled only for CaseAvailable.
        /// </summary>
        private CaseStatus caseStatus;

        /// <summary>
        /// State to fall back to when a case file download is cancelled or does not finish. It is
        /// set when the CheckImpression item is pressed or an OpenDentalCaseFile request arrives,
        /// and it is compared by state name.
        /// </summary>
        protected State returnToStateByCancel;

        /// <summary>
        /// Order list view, built once by onOrderListAsync and added back to guiContainerClient
        /// whenever another view has replaced it.
        /// </summary>
        protected ContentControl orderListView; 
        protected override IOrderListViewModel orderListViewModel { get; set; }

        /// <summary>
        /// Typed view of the shared orderListViewModel. The getter yields null when the stored
        /// model does not implement the lab list interface, and the setter writes the base property
        /// directly.
        /// </summary>
        protected virtual IInLabOrderListViewModel inLabOrderListViewModel
        {
            get { return this.orderListViewModel as IInLabOrderListViewModel; }
            set { this.orderListViewModel = value; }
        }

        /// <summary>
        /// Keeps the runtime GUI container for the views that this class places itself, and passes
        /// the message handler to the resource manager before any resource strings are looked up.
        /// </summary>
        public InlabStatesManager(IRuntimeData runtimeData, IMessageHandler messageHandler, IPortalClientData portalClientData, IUnityContainer container, IPortalManagerHub portalManagerHub)
          : base(runtimeData, messageHandler, portalClientData, container, portalManagerHub)
        {
            this.guiContainer = runtimeData.GuiControlClient;
            PortalClientResourceManager.SetMessageHandler(messageHandler);
        }

        /// <summary>
        /// Each call returns a new view, so every CheckOrder entry shows a new instance with its
        /// own visibility handler.
        /// </summary>
        protected virtual ContentControl getOrderView()
        {
            return new CheckOrderView();
        }

        /// <summary>
        /// Reacts only to TransferProgress changes; other property changes, and senders that are
        /// not File objects, are ignored.
        /// </summary>
        private void handleCaseFilePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            File currentFile = sender as File;
            if (currentFile != null)
            {
                if (args.PropertyName == "TransferProgress")
                {
                    // Invoke runs the update on the application dispatcher and blocks the raising
                    // thread until it is done, so progress updates are applied one at a time and
                    // in order.
                    Application.Current.Dispatcher.Invoke(() => this.updateStepMenuDentalCaseFileTransferProgress(currentFile));
                }
            }
        }

        /// <summary>
        /// Shows two numbers. The dock icon and the step menu show the file's overall
        /// TransferProgress, while the remaining-time estimate uses progress over the part still
        /// missing when this download began. Example: FileSize 1000 and 400 bytes already present
        /// give a rest of 600; with 700 bytes transferred, (700-400)/600*100 = 50 goes to the
        /// estimate.
        /// </summary>
        private void updateStepMenuDentalCaseFileTransferProgress(File file)
        {
            long fileSizeRest = file.FileSize - this.caseFileAlreadyDownloadedBytes; //The part of the file that has to be downloaded
            // When the file was already complete at the start, the rest is zero or less and
            // nothing is updated, which also avoids a division by zero.
            if (fileSizeRest > 0L)
            {
                int transferProgressRest = Convert.ToInt32(((double)(file.TransferredBytes - this.caseFileAlreadyDownloadedBytes) / (double)fileSizeRest) * 100.0);
                int transferProgressTotal = file.TransferProgress;
                portalManagerHub.CallUpdateDockIcon(true, transferProgressTotal, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.AutomationCaptionDownload));
                // The estimate takes the percentage of the remaining part together with the time
                // this download began, not the file's overall progress.
                string remainingTime = TransferTimeHelper.CalculateRemainingTime(transferProgressRest, this.caseFileDownloadStart);
                string text = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.AutomationCaptionDownload) + ": " + transferProgressTotal + "%" + "\n" + PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.TransferRemainingTime) + " " + remainingTime;
                // The step menu item takes progress as a fraction, so 50 percent becomes 0.5; the
                // text combines the download caption, the percentage and the remaining time on two
                // lines.
                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.Information, true, false, true, false, false, false, false, transferProgressTotal / 100.0, text);
            }
        }

        /// <summary>
        /// Starts a case file upload without waiting for it to finish. The file picker is shown
        /// only for redirected orders (OriginalOrderUid set) or orders already in the Created
        /// state. In every other case the upload uses whatever LocalFileName the order already
        /// holds.
        /// </summary>
        protected override void uploadDentalCaseFile(Order currentOrder)
        {
            //Ask user for the file to upload
            if (currentOrder.OriginalOrderUid != null || currentOrder.State == OrderState.Created)
            {
                // Only one file can be picked. The dialog title and filter come from resource
                // strings, so the allowed file types depend on the localized filter text.
                OpenFileDialog openFileDlg = new OpenFileDialog();

                openFileDlg.Multiselect = false;
                openFileDlg.Title = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SENDCONN_SHORTMSG_ASKDCF);
                openFileDlg.Filter = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.IDCFileFilter);

                bool? isDialogOpen = openFileDlg.ShowDialog();
                if (isDialogOpen.HasValue && isDialogOpen.Value)
                {
                    // A file larger than 2147483648 bytes is ignored without any message. The
                    // order then keeps its previous file name and local path, and the upload below
                    // starts anyway.
                    if (new FileInfo(openFileDlg.FileName).Length <= 2147483648L)
                    {
                        currentOrder.DentalCaseFile.FileName = Path.GetFileName(openFileDlg.FileName);
                        currentOrder.DentalCaseFile.LocalFileName = openFileDlg.FileName;
                    }
                }
            }

            // The first upload info registered for an order id stays in the dictionary; later
            // calls for the same id do not replace it.
            if (!RuntimeData.OrderUploadInfoDictionary.ContainsKey(currentOrder.Uid))
            {
                RuntimeData.OrderUploadInfoDictionary.Add(currentOrder.Uid, currentOrder.OrderUploadInfo);
            }
            // Resets the progress fields so the list and the dock icon start from zero, with no
            // old status text or remaining time.
            currentOrder.OrderUploadInfo.UploadProgress = 0;
            currentOrder.OrderUploadInfo.UploadState = FileState.Uploading;
            currentOrder.OrderUploadInfo.UploadProgressStateString = string.Empty;
            currentOrder.OrderUploadInfo.RemainingTime = null;
            // Order property changes are forwarded to currentOrder_PropertyChanged for the
            // duration of the upload.
            currentOrder.PropertyChanged += currentOrder_PropertyChanged;
            showUploadProgressInDockIcon(currentOrder);

            // The streaming service is resolved before uploadCaseFileAsync is started, so that
            // upload runs with a service set for this call.
            streamingFileTransferData = Container.Resolve<IStreamingFileTransferData>();

            // The upload is not awaited; the continuation only logs a fault. Callers therefore
            // return while the transfer is still running.
            uploadCaseFileAsync(currentOrder).ContinueWith(t =>
            {
                if (t.Exception != null)
                {
                    MessageHandler.LogError("An error occurred in uploadCaseFileTask.", t.Exception);
                }
            });
        }

        /// <summary>
        /// Rebuilds the step menu for the check order views from scratch. The back item either
        /// closes the case and returns to the portal (remotely opened) or returns to the order
        /// list. The flag after the enabled flag is true only for the item that matches
        /// activeState, compared by state name.
        /// </summary>
        private void createRestorationStepMenu(State activeState, bool remotelyOpened)
        {
            portalManagerHub.DeleteStepMenu();
            portalManagerHub.AddStepmenuItem(remotelyOpened ? SiEPortalStepMenuItemFunction.BackIconToPortalAndCloseCase : SiEPortalStepMenuItemFunction.BackIconCheckOrderToOrderList,
                PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.BackToOrderList),
                PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.BackToOrderList), "0",
                true, false, false, false, true, "");
            // The data management item is always enabled; its second flag is set only when the
            // active state is CheckOrder.
            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.OrderDataManagement,
                PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.EditRestorationData),
                PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.EditRestorationData),
                "0", true, activeState.ToString().Equals(CheckOrderState.ToString()), false, false, true, "");
            // Impression checking is enabled only while the hub reports the case as available and
            // the current order's case file is not archived.
            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.CheckImpression,
                PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.CheckImpression),
                PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.CheckImpression),
                "0", caseStatus == CaseStatus.CaseAvailable && !RuntimeData.CurrentOrder.IsDentalCasefileArchived, activeState.ToString().Equals(CheckImpressionState.ToString()), false, false, true, "");
            // The accept/decline item appears only for received orders when the role filter
            // includes the receiver flag. It is enabled only if the user has both the accept and
            // the reject workflow.
            if (RuntimeData.CurrentOrder != null && RuntimeData.CurrentOrder.State == OrderState.Received && RuntimeData.UserRoleFilter.HasFlag(UserRole.IsReceiver))
            {
                portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.AcceptOrDeclineOrderSender,
                          PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SendConnAcceptTooltip),
                          PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.AcceptOrderIcon),
                          "0", RuntimeData.UserWorkflows.Contains("Lab_Order_Accept") && RuntimeData.UserWorkflows.Contains("Lab_Order_Reject"), activeState.ToString().Equals(AcceptOrderState.ToString()), false, false, true, "");
            }
        }

        /// <summary>
        /// Creates the message center for this user and session and subscribes to company updates.
        /// prepareClosingAsync removes that subscription.
        /// </summary>
        private void startMessageCenter(Guid userId, Guid sessionId)
        {
            createMessageCenter(userId, sessionId);

            // The handler is async void, so its exceptions do not reach the caller that raises the
            // event; the failures it expects are handled inside it.
            this.messageCenter.CompanyAccountUpdated += new CompanyAccountUpdatedEventHandler(this.OnCompanyAccountUpdated);
        }

        /// <summary>
        /// Event invokation function when company was updated
        /// </summary>
        private async void OnCompanyAccountUpdated()
        {
            // Reloads the user after the company account changed. If the call throws, the error is
            // shown and the freshly constructed result is tested like any other reply.
            var userData = Container.Resolve<IUserData>();
            var userResult = new GetUserDetailResult();
            try
            {
                userResult = await userData.GetUserAsync();
            }
            catch (Exception ex)
            {
                this.MessageHandler.HandleException(ex, true, Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.Serious, PortalClientResourceManager.SiEStringResource.Caption_Error, PortalClientResourceManager.SiEStringResource.GetUserHasFailed);
            }
            // Both the user and the company are taken from the reply, so RuntimeData.Company
            // matches the user's company from now on.
            if(userResult.Status == GetUserResultCode.Ok && userResult.User != null)
            {
                RuntimeData.User = userResult.User;

                //NOVA-2575 -> Update the company. The "RegistrationId" may be missed otherwise.
                RuntimeData.Company = userResult.User.Company;
            }
            else
            {
                MessageHandler.LogWarn($"OnCompanyAccountUpdated  - GetCompanyAsync failed: {userResult.Status}");
                return;
            }

            // This is reached only with a user, and relies on its company being set. The account
            // counts as usable only when both the user name and the password are filled.
            bool infiniDentAllowed = !string.IsNullOrWhiteSpace(userResult.User.Company.InfiniDentUsername) && !string.IsNullOrWhiteSpace(userResult.User.Company.InfiniDentPassword);

            // Only the view model of the active state is updated. In any other state the new
            // account flag takes effect the next time those views set up their order.
            if (this.ActiveState == this.AcceptOrderState)
            {
                if (this.acceptOrDeclineOrderViewModel != null)
                {
                    this.acceptOrDeclineOrderViewModel.CompanyHasInfiniDentAccount = infiniDentAllowed;

                    // A purchase model that can no longer be used is switched off, and its model
                    // type is reset to NoneDefined so no invalid choice stays selected.
                    if (this.acceptOrDeclineOrderViewModel.PurchaseModel && !infiniDentAllowed)
                    {
                        this.acceptOrDeclineOrderViewModel.PurchaseModel = false;
                        this.acceptOrDeclineOrderViewModel.SelectedInfiniDentModelType = InfiniDentModelType.NoneDefined;
                    }
                }
            }
            else if (this.ActiveState == this.OrderModelState)
            {
                if (this.purchaseOrderModelViewModel != null)
                {
                    this.purchaseOrderModelViewModel.CompanyHasInfiniDentAccount = infiniDentAllowed;
                    // Without a usable account the model controls are disabled and the model type
                    // is reset as well.
                    this.purchaseOrderModelViewModel.AreModelControlsEnabled = infiniDentAllowed;

                    if (!infiniDentAllowed)
                    {
                        this.purchaseOrderModelViewModel.SelectedInfiniDentModelType = InfiniDentModelType.NoneDefined;
                    }
                }
            }
        }

        /// <summary>
        /// Like getOrderView, this returns a new instance on each call.
        /// </summary>
        protected virtual ContentControl getAcceptOrderView()
        {
            return new AcceptOrderView();
        }

        protected virtual ContentControl getOrderModelView()
        {
            return new OrderModelView();
        }

        /// <summary>
        /// Runs two server calls for one order: add to cart, then submit that single order from the
        /// cart. The result is true only when both report Ok. Thrown exceptions are shown to the
        /// user and leave the result false.
        /// </summary>
        protected virtual async Task<bool> addOrderAndSubmitCart(Order order)
        {
            bool result = false;

            // Resolved once and used for both calls, so both go through the same order data
            // service.
            IOrderData cerecConnectOrderData = Container.Resolve<IOrderData>();

            //AddToCart
            AddOrderToCartResult addToCartResult = new AddOrderToCartResult();
            try
            {
                addToCartResult = await cerecConnectOrderData.AddOrderToCartAsync(order);
            }
            catch (Exception ex)
            {
                this.MessageHandler.HandleException(ex, true, Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.Serious, PortalClientResourceManager.SiEStringResource.Caption_Error, PortalClientResourceManager.SiEStringResource.ErrorOnCreateOrder);
            }

            //Submit from cart
            if (addToCartResult.Status == AddOrderToCartResultCode.Ok)
            {
                // The order is marked Created as soon as adding to the cart succeeds, even if the
                // submit step fails later.
                order.State = OrderState.Created;
                await this.portalManagerHub.CallEnableShowOrderAsync(true);

                var submitResult = new SubmitCartResult();
                try
                {
                    // Submits with the stored user name and password hash, limited to this order's
                    // id.
                    submitResult = await cerecConnectOrderData.SubmitSelectedOrdersFromCartAsync(RuntimeData.User.Username, RuntimeData.UserPasswordHash, new Guid[] {order.Uid});
                }
                catch (Exception ex)
                {
                    this.MessageHandler.HandleException(ex, true, Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.Serious, PortalClientResourceManager.SiEStringResource.Caption_Error, PortalClientResourceManager.SiEStringResource.ErrorOnCreateOrder);
                }
                // Repeats the add-to-cart check next to the submit check, so both must be Ok for a
                // true result.
                result = submitResult.Status == SubmitCartResultCode.Ok && addToCartResult.Status == AddOrderToCartResultCode.Ok;
            }

            return result;
        }

        /// <summary>
        /// One-click submit. The parameter must be a list of orders, and only its first order is
        /// added and submitted. On success the order list is shown with the submitted orders;
        /// otherwise only an error is logged.
        /// </summary>
        protected override async Task onAddToCartAndSubmitAsync(object sender, StateEventArgs args)
        {
            List<Order> listOfSubmittedOrders = args.Parameter as List<Order>;
            bool result = listOfSubmittedOrders != null;

            if (result)
            {
                result = await this.addOrderAndSubmitCart(listOfSubmittedOrders[0]);
            }

            if (result)
            {
                // The step menu is cleared because the order list builds its own menu.
                portalManagerHub.DeleteStepMenu();

                // This path keeps the list view in cerecConnectOrderListView, which is a different
                // field from orderListView used by onOrderListAsync.
                if (this.cerecConnectOrderListView == null)
                {
                    this.cerecConnectOrderListView = getOrderListView();
                    guiContainerClient.Children.Clear();
                    guiContainerClient.Children.Add(this.cerecConnectOrderListView);
                    this.orderListViewModel = this.getViewModel<IInLabOrderListViewModel>();
                    this.orderListViewModel.Initialize();
                    this.cerecConnectOrderListView.DataContext = this.orderListViewModel;
                    this.orderListViewModel.CreatedOrder = this.createdOrder;
                }
                else
                {
                    // The list view is added back only when the first child of the container is
                    // not already an InLabOrderListView, so it is never added twice.
                    UIElement view = this.guiContainerClient.Children.Cast<UIElement>().FirstOrDefault();
                    if (view == null || view.GetType() != typeof(InLabOrderListView))
                    {
                        this.guiContainerClient.Children.Clear();
                        this.guiContainerClient.Children.Add(this.cerecConnectOrderListView);
                    }
                }

                //NOVA-1167: Display all orders of own company after placing/submitting new order
                RuntimeData.UserRoleFilter = UserRole.IsSenderAndReceiver;
                // The role filter is widened to sender and receiver first, so the submitted orders
                // appear in the list.
                await this.orderListViewModel.ShowSubmittedOrdersAsync(listOfSubmittedOrders);
                AnalyticsHelper.TrackView("OrderList");
            }
            else
            {
                MessageHandler.LogError("AddToCart or submit on oneClick-submit failed.");
            }
        }

        /// <summary>
        /// Adds a created order to the cart and then goes to the order list. The order is first
        /// reloaded from the server to copy its restoration summary and to check its return date.
        /// If the user declines the overdue warning, the flow returns to order data entry instead.
        /// </summary>
        protected override async Task onAddToCartAsync(object sender, StateEventArgs args)
        {
            Order order = (Order)args.Parameter;
            // Only AbstractRestorationString is copied onto the local order; the return date is
            // read from the server copy without changing the local order.
            Order orderFromServer = await this.getOrderAsync(order.Uid);
            order.AbstractRestorationString = orderFromServer.AbstractRestorationString;

            MessageHandler.LogDebug($"Adding order {order.Uid} to cart");

            // A missing return date becomes DateTime's default (year 1), which is always earlier
            // than now, so the overdue question is then always asked.
            DateTime returnDate = orderFromServer.ReturnDate ?? new DateTime();
            var continueOrderCreation = true;
            if (returnDate < DateTime.Now)
            {
                // The date in the warning is formatted with the short date pattern of the
                // environment culture, not the thread culture.
                var culture = new System.Globalization.CultureInfo(RuntimeData.EnvironmentData.Culture);
                continueOrderCreation = MessageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Caption_Error),
                    String.Format(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ReturndateOverdueWarning), 
                                  returnDate.ToString(culture.DateTimeFormat.ShortDatePattern, culture.DateTimeFormat)));
            }

            // continueOrderCreation stays true when the date is not overdue, or when the user
            // answered yes to the warning.
            if (continueOrderCreation)
            {
                try
                {
                    //NOVA 2904: handle addToCart differently for redirected orders
                    if (order.OriginalOrderUid != null)
                    {
                        // Redirected orders (OriginalOrderUid set) use the portal service's own
                        // cart call and skip the local case file copy below.
                        AddRedirectedOrderToCartResult addToCartResult = new AddRedirectedOrderToCartResult();

                        addToCartResult = await this.portalClientData.AddRedirectedOrderToCartAsync(order);
                        MessageHandler.LogDebug($"AddRedirectedToCart result: {addToCartResult.Status}");
                        if (addToCartResult.Status == AddRedirectedOrderToCartResultCode.Ok)
                        {
                            order.State = OrderState.Created;
                            await this.portalManagerHub.CallEnableShowOrderAsync(true);
                        }
                    }
                    else
                    {
                        // Regular orders go through the order data service. On Ok the order is
                        // marked Created and its case file is copied into the streaming service's
                        // local file location.
                        AddOrderToCartResult addToCartResult = new AddOrderToCartResult();

                        IOrderData cerecConnectOrderData = Container.Resolve<IOrderData>();
                        addToCartResult = await cerecConnectOrderData.AddOrderToCartAsync(order);
                        MessageHandler.LogDebug($"AddToCart result: {addToCartResult.Status}");
                        if (addToCartResult.Status == AddOrderToCartResultCode.Ok)
                        {
                            order.State = OrderState.Created;
                            await this.portalManagerHub.CallEnableShowOrderAsync(true);

                            //NOVA-1090: Copy the .icdx to SpeedOption, because we can use all required properties from IDCF-file there and do not have to transmit them explicitly
                            string filepath = streamingFileTransferData.GetLocalFileName(order.DentalCaseFile);
                            // File.Copy without overwrite throws when the target already exists;
                            // the catch below then shows the export error, and the flow still goes
                            // on to the order list.
                            System.IO.File.Copy(order.DentalCaseFile.LocalFileName, filepath);
                            // LocalFileName is switched to the copy only after the copy is
                            // confirmed on disk.
                            if (System.IO.File.Exists(filepath))
                            {
                                order.DentalCaseFile.LocalFileName = filepath;
                            }
                        }
                    }
                    //NOVA-1037
                    await this.portalManagerHub.CallEnableShowOrderAsync(true);
                }
                catch (Exception ex)
                {
                    this.MessageHandler.HandleException(ex, true, Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.Serious, PortalClientResourceManager.SiEStringResource.Caption_Error, PortalClientResourceManager.SiEStringResource.Export_SHORTMSG_EXPORTERROR);
                }
                // These steps run whether or not the cart call succeeded, so the dock icon is
                // hidden and the order list opens even after an error.
                this.portalManagerHub.CallUpdateDockIcon(false, null, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.FunctionalRejectSetupRemoteLab));
                await this.GoToStateOrderlistAsync(new List<Order> {order});
            }
            else
            {
                // Declining the overdue warning returns to order data entry with the same order.
                await this.GoToStateCreateOrderDataAsync(order);
            }
        }

        /// <summary>
        /// Login handler. A true bool parameter asks for the configuration page first. On failure
        /// the client falls back to the start state; on success it loads the company, session data
        /// and translations, then either creates an order and opens restoration data entry or opens
        /// the order list.
        /// </summary>
        protected virtual async Task onLoginAsync(object sender, EventArgs eventArgs)
        {
            this.loginViewModel.ShowWaitingIndicator();
            bool showNovaConfigPageFirst = false;
            var stateEventArgs = eventArgs as StateEventArgs;
            if (stateEventArgs != null)
            {
                // Anything other than a boxed true, including a null parameter, means the
                // configuration page is not shown first.
                showNovaConfigPageFirst = stateEventArgs.Parameter != null && (bool) stateEventArgs.Parameter;
            }

            // A failed login sets ActiveState directly instead of running a transition, so no
            // transition handler runs.
            if (!(await this.doUserLogin(this.loginViewModel, showNovaConfigPageFirst)))
            {
                this.ActiveState = this.StartState;
            }
            else
            {
                // If GetCompanyAsync throws, the error is shown and the freshly constructed result
                // is tested below like any other reply.
                var companyData = Container.Resolve<ICompanyData>();
                var result = new GetCompanyResult();
                try
                {
                    result = await companyData.GetCompanyAsync();
                }
                catch (Exception ex)
                {
                    this.MessageHandler.HandleException(ex, true, Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.Serious, PortalClientResourceManager.SiEStringResource.Caption_Error, PortalClientResourceManager.SiEStringResource.GetCompanyHasFailed);
                }

                //NOVA-3401: Restart messageCenter to make sure the user is recognized correctly after a second or more sessions have been created by this client instance
                startMessageCenter(RuntimeData.User.Uid, RuntimeData.SessionId);

                // The message center is restarted for the logged-in user and session before the
                // company check, so it is restarted even when loading the company fails.
                if (result.Status == GetCompanyResultCode.Ok)
                {
                    RuntimeData.Company = result.Company;

                    // A current order without a purchaser gets one filled from the company. The
                    // fields are copied one by one, so the order's purchaser is a separate Company
                    // object.
                    if (RuntimeData.CurrentOrder != null && RuntimeData.CurrentOrder.Purchaser == null)
                    {
                        RuntimeData.CurrentOrder.Purchaser = new Company();
                        RuntimeData.CurrentOrder.Purchaser.Name = result.Company.Name;
                        RuntimeData.CurrentOrder.Purchaser.PhoneNumber = result.Company.PhoneNumber;
                        RuntimeData.CurrentOrder.Purchaser.LanguageCode = result.Company.LanguageCode;
                        RuntimeData.CurrentOrder.Purchaser.BillingAddress = result.Company.BillingAddress;
                        RuntimeData.CurrentOrder.Purchaser.ShippingAddress = result.Company.ShippingAddress;
                        RuntimeData.CurrentOrder.Purchaser.ChatUserList = result.Company.ChatUserList;
                        RuntimeData.CurrentOrder.Purchaser.Uid = result.Company.Uid;
                        RuntimeData.CurrentOrder.Purchaser.EmailAddress = result.Company.EmailAddress;
                        RuntimeData.CurrentOrder.Purchaser.FaxNumber = result.Company.FaxNumber;
                    }

                    if (RuntimeData.AnalyticsEnabled)
                    {
                        this.portalManagerHub.CallLogDebug("Starting Analytics session");
                        AnalyticsHelper.StartSession(RuntimeData.AnalyticsId, RuntimeData.AnalyticsWebsiteUrl,
                            this.portalManagerHub, this.RuntimeData);
                    }

                    // The portal service may be unset at this point, so it is resolved on demand
                    // before the feature query.
                    if (this.portalClientData == null)
                    {
                        this.portalClientData = Container.Resolve<IPortalClientData>();
                    }
                    // The market flag read here is passed later to the accept and order model view
                    // models as IsMarketUsaCanada.
                    RuntimeData.UserHasNorthAmericaMarket =
                        await this.portalClientData.FunctionEnabledAsync("HasNorthAmericaMarket");

                    await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture);

                    await loadTranslationListsAsync(RuntimeData);

                    await this.setLastOnlineState();

                    // Every client type except SirocrossSce creates the order on the server and
                    // opens restoration data entry. SirocrossSce goes straight to the order list.
                    if (RuntimeData.ClientType != PortalClientType.SirocrossSce)
                    {
                        try
                        {
                            await this.createOrderAsync(RuntimeData.CurrentOrder);
                        }
                        catch (Exception ex)
                        {
                            this.MessageHandler.HandleException(ex, true, Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.Serious, PortalClientResourceManager.SiEStringResource.Caption_Error, PortalClientResourceManager.SiEStringResource.ErrorOnCreateNewOrder);
                        }
                        await this.GoToStateCreateRestorationDataAsync(RuntimeData.CurrentOrder);
                    }
                    else
                    {
                        // Calls the base class's order list method with null, which is a different
                        // overload from this class's GoToStateOrderlistAsync(Order).
                        await base.GoToStateOrderlistAsync(null);
                    }
                }
                else
                {
                    MessageHandler.LogWarn("Failed to retrieve company");
                    this.ActiveState = StartState;
                }
                // InputFinished is set after a successful login, whether or not the company could
                // be loaded.
                this.loginViewModel.InputFinished = true;
            }

            // The waiting indicator is hidden and the controls are enabled again on both the
            // success and the failure path.
            this.loginViewModel.HideWaitingIndicator();
            this.loginViewModel.EnableControls(true);
        }

        /// <summary>
        /// Shows the lab order list. On the first entry the view and view model are created and
        /// loaded, with Created orders when coming from AddOrderToCart and Received orders
        /// otherwise. Later entries reuse them and either refresh, show submitted orders or load
        /// Created orders, depending on the parameter and on the last state.
        /// </summary>
        protected override async Task onOrderListAsync(object sender, StateEventArgs eventArgs)
        {
            this.portalManagerHub.DeleteStepMenu();
            
            // Read before the view is replaced, to tell whether the list is already showing.
            var recentMainView = this.guiContainerClient.Children.Cast<UIElement>().FirstOrDefault();

            if (this.orderListView == null)
            {
                this.orderListView = this.getOrderListView();
                // Writing through the typed property stores the model in the shared
                // orderListViewModel, so both names refer to the same instance.
                this.inLabOrderListViewModel = this.getViewModel<IInLabOrderListViewModel>();
                this.orderListViewModel.Initialize();
                this.orderListView.DataContext = this.inLabOrderListViewModel;
                this.guiContainerClient.Children.Clear();
                this.guiContainerClient.Children.Add(this.orderListView);

                // States are compared by their names; ChangeView is called before loading, as in
                // the other branches that load Created orders.
                if (eventArgs.LastState.ToString() == States.AddOrderToCart.ToString())
                {
                    this.inLabOrderListViewModel.ChangeView();
                    this.orderListViewModel.CreatedOrder = this.createdOrder;
                    await this.orderListViewModel.LoadOrdersAsync(new List<OrderState> {OrderState.Created});
                }
                else
                {
                    await this.orderListViewModel.LoadOrdersAsync(new List<OrderState> {OrderState.Received});
                }
            }
            else
            {
                // Avoids adding the same view twice when the list is already the first child of
                // the container.
                if (recentMainView == null || recentMainView.GetType() != typeof(InLabOrderListView))
                {
                    this.guiContainerClient.Children.Clear();
                    this.guiContainerClient.Children.Add(this.orderListView);
                }

                // A single Order passed as the parameter is not a list, so it also lands in the
                // refresh branch.
                var listOfSubmittedOrders = eventArgs.Parameter as List<Order>;

                if (listOfSubmittedOrders == null)
                {
                    await this.orderListViewModel.UpdateOrderListAsync();
                }
                else if(eventArgs.LastState.ToString() == States.SubmitOrder.ToString())
                {
                    // Only when the last state was SubmitOrder are the listed orders shown as just
                    // submitted.
                    await this.orderListViewModel.ShowSubmittedOrdersAsync(listOfSubmittedOrders);
                }
                else
                {
                    // Any other list parameter switches the view and reloads Created orders,
                    // showing createdOrder as the newly created one.
                    this.inLabOrderListViewModel.ChangeView();
                    this.orderListViewModel.CreatedOrder = this.createdOrder;
                    // refresh list
                    await this.orderListViewModel.LoadOrdersAsync(new List<OrderState> { OrderState.Created });
                }
            }

            AnalyticsHelper.TrackView("OrderList");
        }
        
        /// <summary>
        /// Shows the details of an order. It may start a background download of its case file, sets
        /// up the check order view model and the comment link to the accept view, builds the step
        /// menu, and cancels file downloads when the view is hidden.
        /// </summary>
        protected override async Task onCheckOrder(object sender, StateEventArgs eventArgs)
        {
            Order currentOrder = eventArgs.Parameter as Order;

            if (this.ActiveState.ToString().Equals(this.CheckImpressionState.ToString()))
            {
                // Uses the state that is still active when the handler runs: leaving
                // CheckImpression asks the hub to show the 3D model again.
                this.portalManagerHub.CallRequest3DModelVisibility(VisibilityMode.Visible, string.Empty);
            }
            else if (this.RuntimeData.Company.DownloadCaseFileSpeculative && currentOrder != null && currentOrder.DentalCaseFile.CurrentFileState != FileState.Pending)
            {
                // Speculative download starts only when the company allows it, an order was passed
                // and its case file is not Pending.
                this.MessageHandler.LogDebug($"onRestorationData - DownloadCaseFileSpeculative enabled, start download for file {currentOrder.DentalCaseFile.Uid}");
                var cancellationTokenSource = new CancellationTokenSource();
                // The task is not awaited but stored on the case file; openCaseFileAsync awaits it
                // later instead of starting a second download.
                currentOrder.DentalCaseFile.DownloadingTask = this.downloadCaseFileAsync(currentOrder, cancellationTokenSource);
            }
            

            var view = this.getOrderView();
            // Created on the first entry only; later entries reuse it and show it in a new view.
            this.checkOrderViewModel = this.checkOrderViewModel ?? this.getViewModel<ICheckOrderViewModel>();
            // Forwards comment edits to the accept view model when it exists, which together with
            // the callback in onAcceptOrder keeps both comments the same.
            this.checkOrderViewModel.CommentChanged = newValue =>
            {
                if (this.acceptOrDeclineOrderViewModel != null)
                {
                    this.acceptOrDeclineOrderViewModel.Comment = newValue;
                }
            };

            view.DataContext = this.checkOrderViewModel;

            ((IViewModelBase)this.checkOrderViewModel).ShowWaitingIndicator();

            await this.checkOrderViewModel.SetOrder(currentOrder);

            // The receiver comment is taken from the order's first comment only when coming from
            // the order list, so returning from other states keeps any text being edited.
            if (eventArgs.LastState == this.OrderListState)
            {
                this.checkOrderViewModel.CommentOfReceiver = currentOrder?.OrderComments?.FirstOrDefault()?.Comment;
            }

            // The current order is set before the step menu is built, because the menu reads
            // RuntimeData.CurrentOrder.
            this.RuntimeData.CurrentOrder = currentOrder;

            this.createRestorationStepMenu(this.ActiveState, this.openedRemotely);
            // A new view gets its own handler on each entry; the handler reacts only to a change
            // from visible to hidden.
            view.IsVisibleChanged += (changedView, e) =>
            {
                if (e.OldValue != null && e.NewValue != null)
                {
                    var oldValue = (bool) e.OldValue;
                    var isVisible = (bool) e.NewValue;
                    // user switched away
                    if (!isVisible && oldValue)
                    {
                        // cancel current order impression fetch, if present
                        this.checkOrderViewModel.CancelFileDownloads();
                    }
                }
            };
            // The view goes into guiContainer, not guiContainerClient, replacing whatever was
            // shown there before.
            this.guiContainer.Children.Clear();
            this.guiContainer.Children.Add(view);
            AnalyticsHelper.TrackView("CheckOrder");

            ((IViewModelBase)this.checkOrderViewModel).HideWaitingIndicator();
        }

        /// <summary>
        /// Downloads the order's case file and shows it in the hub's 3D preview. When the download
        /// does not finish and was not cancelled, the client goes back to the state saved in
        /// returnToStateByCancel.
        /// </summary>
        protected virtual async Task onCheckImpressionAsync(object sender, StateEventArgs eventArgs)
        {
            Order currentOrder = eventArgs.Parameter as Order;
            if (currentOrder != null)
            {
                // Show order is disabled while the download and preview run, and enabled again on
                // the fallback path below.
                await this.portalManagerHub.CallEnableShowOrderAsync(false);
                var cancellationTokenSource = new CancellationTokenSource();
                await this.openCaseFileAsync(currentOrder, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.DownloadCaseFile), PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.OpenCaseFile), cancellationTokenSource);
                // The preview is requested only when the file reached the Downloaded state.
                if (currentOrder.DentalCaseFile.CurrentFileState == FileState.Downloaded)
                {
                    AnalyticsHelper.TrackView("CheckImpression");
                    this.portalManagerHub.CallRequest3DModelVisibility(VisibilityMode.Preview, currentOrder.DentalCaseFile.LocalFileName);
                }
                else if (!cancellationTokenSource.IsCancellationRequested)
                {
                    // A cancelled download skips this part, because the cancel step menu item
                    // already navigates back by itself. States other than the three named ones
                    // lead nowhere, but show order is still enabled again.
                    if (this.returnToStateByCancel.ToString().Equals(this.OrderListState.ToString()))
                    {
                        await base.GoToStateOrderlistAsync(null);
                    }
                    else if (this.returnToStateByCancel.ToString().Equals(this.AcceptOrderState.ToString()))
                    {
                        await this.GoToStateAcceptOrderAsync(this.RuntimeData.CurrentOrder);
                    }
                    else if (this.returnToStateByCancel.ToString().Equals(this.CheckOrderState.ToString()))
                    {
                        await this.GoToStateCheckOrderAsync(this.RuntimeData.CurrentOrder);
                    }
                    await this.portalManagerHub.CallEnableShowOrderAsync(true);
                }
            }
        }

        /// <summary>
        /// Shows the accept/decline view for the current order. The view model is created once and
        /// its comment is seeded from checkOrderViewModel, so CheckOrder must have run before. The
        /// comment then stays linked both ways.
        /// </summary>
        protected virtual void onAcceptOrder(object sender, StateEventArgs eventArgs)
        {
            if (this.acceptOrDeclineOrderViewModel == null)
            {
                this.acceptOrDeclineOrderViewModel = this.getViewModel<IAcceptOrDeclineOrderViewModel>();
                this.acceptOrDeclineOrderViewModel.Comment = this.checkOrderViewModel.CommentOfReceiver;
                this.acceptOrDeclineOrderViewModel.CommentChanged = newValue =>
                {
                    this.checkOrderViewModel.CommentOfReceiver = newValue;
                };
            }
            // The market flag is set again on every entry, because login can change it after the
            // view model was created.
            this.acceptOrDeclineOrderViewModel.IsMarketUsaCanada = this.RuntimeData.UserHasNorthAmericaMarket;

            var view = this.getAcceptOrderView();
            view.DataContext = this.acceptOrDeclineOrderViewModel;

            Order order = eventArgs.Parameter as Order;
            if (order != null)
            {
                this.RuntimeData.CurrentOrder = order;
            }

            this.createRestorationStepMenu(this.ActiveState, this.openedRemotely);
            this.guiContainer.Children.Clear();
            this.guiContainer.Children.Add(view);
            // SetOrder runs after the new view is shown and uses RuntimeData.CurrentOrder, which
            // keeps the previous order when no Order was passed.
            this.acceptOrDeclineOrderViewModel.SetOrder(this.RuntimeData.CurrentOrder);
            
            AnalyticsHelper.TrackView("AcceptOrDeclineOrder");
        }

        /// <summary>
        /// Shows the order model view with a new view model on each entry; without an Order
        /// parameter it uses the current order.
        /// </summary>
        protected virtual void onOrderModel(object sender, StateEventArgs eventArgs)
        {
            this.portalManagerHub.DeleteStepMenu();

            // The new view model replaces the field that OnCompanyAccountUpdated updates while
            // this state is active.
            this.purchaseOrderModelViewModel = this.getViewModel<IPurchaseOrderModelViewModel>();
            this.purchaseOrderModelViewModel.IsMarketUsaCanada = this.RuntimeData.UserHasNorthAmericaMarket;

            Order order = eventArgs.Parameter as Order;
            if (order != null)
            {
                this.RuntimeData.CurrentOrder = order;
            }

            this.purchaseOrderModelViewModel.SetOrder(this.RuntimeData.CurrentOrder);

            var view = this.getOrderModelView();
            // Unlike the other view factories, a null view is allowed here; the view model is
            // still created and given the order.
            if (view != null)
            {
                view.DataContext = this.purchaseOrderModelViewModel;
                this.guiContainer.Children.Clear();
                this.guiContainer.Children.Add(view);
            }
        }

        /// <summary>
        /// Clears the step menu and the runtime GUI container, enables show order again and then
        /// asks the hub to close the portal.
        /// </summary>
        protected override async Task onExitAsync(object sender, StateEventArgs eventArgs)
        {
            this.portalManagerHub.DeleteStepMenu();
            RuntimeData.GuiControlClient.Children.Clear();
            await this.portalManagerHub.CallEnableShowOrderAsync(true);
            await this.portalManagerHub.CallClosePortalAsync(true);
        }

        /// <summary>
        /// Downloads the order's case file and asks the hub to open it, or falls back to the order
        /// list when the file did not reach Downloaded.
        /// </summary>
        protected virtual async Task onOpenDentalCaseFileAsync(object sender, StateEventArgs eventArgs)
        {
            Order order = eventArgs.Parameter as Order;
            if (order != null)
            {
                RuntimeData.CurrentOrder = order;
                // A new source is created for each call and not kept here; downloadCaseFileAsync
                // stores it on the case file and in the download list.
                await this.openCaseFileAsync(order, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.DownloadCaseFile), PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.OpenCaseFile), new CancellationTokenSource());
                if (order.DentalCaseFile.CurrentFileState == FileState.Downloaded)
                {
                    AnalyticsHelper.TrackView("OpenDentalCaseFile");
                    // The order number is passed in invariant culture, so the hub gets it without
                    // culture-specific formatting.
                    this.portalManagerHub.CallOpenCaseFile(order.DentalCaseFile.LocalFileName, Convert.ToString(order.OrderNumber, System.Globalization.CultureInfo.InvariantCulture));
                }
                else
                {
                    await base.GoToStateOrderlistAsync(null);
                }
            }
        }

        /// <summary>
        /// Downloads the order's case file into RuntimeData.RestorationDownloadPath. It first asks
        /// the server for size, checksum, id and name, then streams the file. Errors from either
        /// step are shown to the user and not rethrown; only a missing download path throws.
        /// </summary>
        protected virtual async Task downloadCaseFileAsync(Order order, CancellationTokenSource cancellationTokenSource)
        {
            // Cancels the download started before this one, so starting a new download stops the
            // previous one.
            if (lastCaseFileDownloadCancellationTokenSource != null)
            {
                lastCaseFileDownloadCancellationTokenSource.Cancel();
            }
            
            
            // A missing or blank download path throws before any state or list changes.
            if (string.IsNullOrWhiteSpace(RuntimeData.RestorationDownloadPath))
            {
                throw new ArgumentException("destination path must be set");
            }

            //NOVA-3177 a folder structure is used for downloads, therfore we need to take care that the folder on disk already exists
            if (!Directory.Exists(RuntimeData.RestorationDownloadPath))
            {
                // The target directory is created if it does not exist yet.
                Directory.CreateDirectory(RuntimeData.RestorationDownloadPath);
            }

            // The streaming service is resolved again here, so this download and the later
            // cart-side copy use the service set by this call.
            IFileTransferData fileTransferData = Container.Resolve<IFileTransferData>();
            streamingFileTransferData = Container.Resolve<IStreamingFileTransferData>();

            // The local file name is set and the file marked Initialized before any server call,
            // so openCaseFileAsync and RequestToDestroyAsync already treat the download as
            // running.
            order.DentalCaseFile.LocalFileName = streamingFileTransferData.GetLocalFileName(order.DentalCaseFile);
            order.DentalCaseFile.CancellationTokenSource = cancellationTokenSource;
            order.DentalCaseFile.CurrentFileState = FileState.Initialized;

            // The source is registered before the first await, so a forced close that happens
            // during the prepare step can still cancel it.
            this.downloadCaseFileCancellationTokenSources.Add(cancellationTokenSource);
            this.lastCaseFileDownloadCancellationTokenSource = cancellationTokenSource;

            PrepareDownloadResult prepareDownloadResult = new PrepareDownloadResult();
            try
            {
                // If the prepare call throws, the freshly constructed result is kept and the
                // download step below runs only if that result reports Ok.
                prepareDownloadResult = await fileTransferData.PrepareDownloadAsync(order.DentalCaseFile, cancellationTokenSource.Token);
            }
            catch (Exception ex)
            {
                this.MessageHandler.HandleException(ex, true, Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.Serious, PortalClientResourceManager.SiEStringResource.Caption_Error, PortalClientResourceManager.SiEStringResource.PrepareDownloadHasFailed);
            }            
            // Checks for cancellation again after the prepare step, so a download cancelled while
            // waiting for the server is not started.
            if (prepareDownloadResult.Status == PrepareDownloadResultCode.Ok && !cancellationTokenSource.IsCancellationRequested)//3826: check before continue
            {
                order.DentalCaseFile.FileSize = prepareDownloadResult.FileSize;
                order.DentalCaseFile.Checksum = prepareDownloadResult.Checksum;
                order.DentalCaseFile.Uid = prepareDownloadResult.FileId;
                order.DentalCaseFile.FileName = prepareDownloadResult.FileName;
                
                this.caseFileAlreadyDownloadedBytes = this.streamingFileTransferData.GetDownloadedBytes(order.DentalCaseFile); //If the file has been partly downloaded already, its size is taken so the progress shown with the dock icon is not reset
                this.caseFileDownloadStart = DateTime.Now;
                try
                {
                    // The progress baseline and the start time are set just before this call, and
                    // TransferProgress changes on the file drive the dock icon from here on.
                    await this.streamingFileTransferData.DownloadFileAsync(order.DentalCaseFile);
                }
                catch (Exception ex)
                {
                    this.MessageHandler.HandleException(ex, true, Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.Serious, PortalClientResourceManager.SiEStringResource.Caption_Error, PortalClientResourceManager.SiEStringResource.DownloadFileHasFailed);
                }
            }

            // Unregisters the source whatever the outcome. The "last" field is cleared only if no
            // newer download has replaced it.
            if (this.downloadCaseFileCancellationTokenSources.Contains(cancellationTokenSource))
            {
                this.downloadCaseFileCancellationTokenSources.Remove(cancellationTokenSource);
                if (this.lastCaseFileDownloadCancellationTokenSource == cancellationTokenSource)
                {
                    this.lastCaseFileDownloadCancellationTokenSource = null;
                }
            }
        }

        /// <summary>
        /// Runs a case file download with its own step menu (back, progress text, cancel) and dock
        /// icon, and waits for it to finish. A speculative download already running is awaited
        /// instead of starting a new one. When the download was not cancelled, the menu and icon
        /// switch to the final text.
        /// </summary>
        protected virtual async Task openCaseFileAsync(Order order, string initialProgressText, string finalProgressText, CancellationTokenSource cancellationTokenSource)
        {
            this.portalManagerHub.DeleteStepMenu();
            this.portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.BackToOrderList, "", PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.BackToOrderListLarge), "0", true, false, false, false, false, "");
            // The information item is the one that updateStepMenuDentalCaseFileTransferProgress
            // later fills with the percentage and the remaining time.
            this.portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.Information, initialProgressText, null, "1", true, false, false, false, false, "");
            // When the order was opened remotely, the cancel slot instead closes the case and
            // returns to the portal.
            this.portalManagerHub.AddStepmenuItem(this.openedRemotely ? SiEPortalStepMenuItemFunction.BackIconToPortalAndCloseCase : SiEPortalStepMenuItemFunction.CancelDentalCaseFileDownload, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Cancel), PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.CancelRestorationDownloadIcon), "2", true, false, false, false, true, "");
            // The dock icon starts at 10 percent before any real progress is known.
            portalManagerHub.CallUpdateDockIcon(true, 10, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.DownloadCaseFile));
            guiContainerClient.Children.Clear();

            // The progress handler is attached only while this method waits for the download; it
            // is removed again below.
            order.DentalCaseFile.PropertyChanged += handleCaseFilePropertyChanged;
            // Initialized or Pending means a download was already started. If onCheckOrder stored
            // its task, that task is awaited; otherwise a new download starts.
            if (order.DentalCaseFile.CurrentFileState == FileState.Initialized || order.DentalCaseFile.CurrentFileState == FileState.Pending)
            {
                if (order.DentalCaseFile.DownloadingTask != null)
                {
                    await order.DentalCaseFile.DownloadingTask;
                    // Cancelling the awaited download cancels the caller's source too, so the
                    // checks below and in the callers see the cancellation.
                    if (order.DentalCaseFile.CancellationTokenSource != null && order.DentalCaseFile.CancellationTokenSource.IsCancellationRequested)
                    {
                        cancellationTokenSource.Cancel();
                    }
                }
                else
                {
                    // Both branches run a new download with the caller's source when no stored
                    // task exists or the file is in another state.
                    await this.downloadCaseFileAsync(order, cancellationTokenSource);
                }
            }
            else
            {
                await this.downloadCaseFileAsync(order, cancellationTokenSource);
            }
            order.DentalCaseFile.PropertyChanged -= handleCaseFilePropertyChanged;

            // After a cancellation the step menu and the dock icon are left as they were, because
            // the cancel handler already navigates elsewhere.
            if (!cancellationTokenSource.IsCancellationRequested)//3826: check before continue
            {
                // Disables the cancel item, sets the dock icon to 100 percent and changes the
                // information text to the final text.
                this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CancelDentalCaseFileDownload, false, false, true, false, false, false, false, null, null);
                this.portalManagerHub.CallUpdateDockIcon(true, 100, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.OpenCaseFile));
                this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.Information, true, false, true, false, false, false, false, null, finalProgressText);
            }
        }

        protected override Task prepareClosingAsync()
        {
            if (this.messageCenter != null)
            {
                // A new delegate on the same instance and method compares equal, so this removes
                // the handler added in startMessageCenter.
                this.messageCenter.CompanyAccountUpdated -= new CompanyAccountUpdatedEventHandler(this.OnCompanyAccountUpdated);
            }

            return base.prepareClosingAsync();
        }

        /// <summary>
        /// Login is accepted only when the role includes the receiver flag.
        /// </summary>
        protected override bool checkLoggedInUserRole(UserRole userRole)
        {
            return userRole.HasFlag(UserRole.IsReceiver);
        }

        /// <summary>
        /// Chooses the first view after an automatic login. On success it sets up culture,
        /// translations, company and analytics, then opens CheckOrder for an open current order or
        /// the order list otherwise. On failure the login controls are enabled again and the client
        /// returns to Start.
        /// </summary>
        protected override async Task goToFirstStateAfterLoginAsync()
        {
            var companyData = Container.Resolve<ICompanyData>();
            var result = new GetCompanyResult();
            try
            {
                result = await companyData.GetCompanyAsync();
            }
            catch (Exception ex)
            {
                this.MessageHandler.HandleException(ex, true, Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.Serious, PortalClientResourceManager.SiEStringResource.Caption_Error, PortalClientResourceManager.SiEStringResource.GetCompanyHasFailed);
            }
            // Unlike onLoginAsync, the session culture and translations are loaded here before the
            // company is stored.
            if (result.Status == GetCompanyResultCode.Ok)
            {
                await this.setSessionCultureAsync(RuntimeData.EnvironmentData.Culture);

                await loadTranslationListsAsync(RuntimeData);

                this.RuntimeData.Company = result.Company;

                if (this.RuntimeData.AnalyticsEnabled)
                {
                    AnalyticsHelper.StartSession(RuntimeData.AnalyticsId, RuntimeData.AnalyticsWebsiteUrl, this.portalManagerHub, this.RuntimeData);
                }

                if (RuntimeData.CurrentOrder != null)
                {
                    // Only orders in Created, Submitted, Received or Accepted open their details,
                    // and they are then treated as opened remotely; other states go to the list.
                    if (RuntimeData.CurrentOrder.State == OrderState.Created ||
                        RuntimeData.CurrentOrder.State == OrderState.Submitted ||
                        RuntimeData.CurrentOrder.State == OrderState.Received ||
                        RuntimeData.CurrentOrder.State == OrderState.Accepted)
                    {
                        this.openedRemotely = true;
                        await GoToStateCheckOrderAsync(RuntimeData.CurrentOrder);
                    }
                    else
                    {
                        await base.GoToStateOrderlistAsync(null);
                    }
                }
                else
                {
                    await base.GoToStateOrderlistAsync(null);
                }
            }
            else
            {
                // The login view model may not exist yet at this point, so it is checked before
                // its controls are enabled.
                if (this.loginViewModel != null)
                {
                    this.loginViewModel.EnableControls(true);
                }

                await this.GoToStateStartAsync(null);
            }
        }

        /// <summary>
        /// Passes through to the base StartAsync; StartAsync calls this for one client type instead
        /// of running its own start logic.
        /// </summary>
        protected virtual Task<bool> baseStartAsync(LoginData loginData, Order order, object additionalInformation)
        {
            return base.StartAsync(loginData, order, additionalInformation);
        }

        /// <summary>
        /// Refreshes the environment data in the base class. When the culture differs, the lab
        /// order list reloads its UI on the dispatcher thread.
        /// </summary>
        public override async Task RefreshEnvironmentDataAsync(LanreLixPortalEnvironmentData environmentData, IRuntimeData runtimeData)
        {
            await base.RefreshEnvironmentDataAsync(environmentData, runtimeData);

            // Compares the stored culture with the incoming one after the base refresh has run.
            if (runtimeData.EnvironmentData.Culture != environmentData.m_sCulture)
            {
                var viewModel = this.inLabOrderListViewModel;
                if (viewModel != null)
                {
                    // Invoke with an async lambda returns that lambda's Task, so awaiting it waits
                    // for RefreshUIAsync to finish and not only for the dispatch.
                    await Application.Current.Dispatcher.Invoke(async () => 
                    {
                        await viewModel.RefreshUIAsync();
                    });
                }
            }
        }

        /// <summary>
        /// Starts or resumes the client. The first call builds the state table, reads the case
        /// status and download folder, and enters Start. Later calls re-show the list view and
        /// either open an order that was sent in while the portal was in the background, or return
        /// to or refresh the order list. The started flag keeps the one-time steps from repeating.
        /// </summary>
        public override async Task<bool> StartAsync(LoginData loginData, Order order, object additionalInformation)
        {
            var retVal = false;

            //NOVA-2309: Only once
            if (!this.started)
            {
                // The local and the hub waiting indicators are both shown; on the non-base path
                // they are hidden again in the first-call branch below.
                this.showWaitingIndicator();
                this.portalManagerHub.ShowWaitingIndicator(PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Caption_HubWaiting));
                //NOVA-2309: Needed, because in advanced-clients, the method InitializeAsync is never called and the statemachine has to be built here
                this.ActiveState = this.BuildTransitionsTable();

                //NOVA-1604
                this.caseStatus = this.portalManagerHub.CallRequestCurrentCaseStatus();
                //NOVA-2012
                if (additionalInformation is InLabStartupInformation inLabStartupInformation)
                {
                    // The folder setting is read as a path, and its directory part becomes the
                    // download path. Example: "D:\Data\Restorations" gives "D:\Data", while
                    // "D:\Data\Restorations\" gives "D:\Data\Restorations".
                    if (!string.IsNullOrEmpty(inLabStartupInformation.DownloadFolderRestoration))
                    {
                        this.RuntimeData.RestorationDownloadPath = new FileInfo(inLabStartupInformation.DownloadFolderRestoration).DirectoryName;
                    }
                }
            }

            // This client type hands all start logic to the base class, including the started
            // handling and the entry into Start.
            if (this.RuntimeData.ClientType == PortalClientType.CerecBluecam)
            {
                retVal = await this.baseStartAsync(loginData, order, additionalInformation);
            }
            else
            {
                //NOVA-2309: Only once
                if (!this.started)
                {
                    // started is set only here, after the current order is stored and before
                    // entering Start with the login data.
                    this.hideWaitingIndicator();
                    this.portalManagerHub.HideWaitingIndicator();

                    if (order != null)
                    {
                        this.RuntimeData.CurrentOrder = order;
                    }

                    this.started = true;

                    await this.GoToStateStartAsync(loginData);
                    retVal = true;
                }
                else
                {
                    // An empty container with an existing list view means the view was removed
                    // elsewhere, so it is put back.
                    if (this.guiContainerClient != null && this.guiContainerClient.Children.Count == 0 && this.orderListView != null)//Only the case in advanced-client
                    {
                        this.guiContainerClient.Children.Add(this.orderListView);
                    }

                    // An order sent while the portal was in the background resets the state to
                    // Start so that the Start-to-CheckOrder transition in the table applies.
                    if (order != null && this.isPortalInBackground)
                    {
                        //NOVA-1667: Simulate start; necessary to show the restoration in a preview-pane and not in the portal, but not always (e.g. update of an open restoration)
                        this.ActiveState = this.StartState;
                        this.openedRemotely = true;

                        await this.GoToStateCheckOrderAsync(order);
                        retVal = true;
                    }
                    else if(this.ActiveState != this.CheckOrderState)
                    {
                        //NOVA-4953: Go to OrderList, but not a second time if it is the active state
                        if (this.ActiveState != this.OrderListState && this.ActiveState != this.CheckImpressionState)
                        {
                            // Goes to the order list unless it, or CheckImpression, is already
                            // active; in those two states the list is only refreshed.
                            await base.GoToStateOrderlistAsync(null);
                        }
                        else
                        {
                            // If orderListViewModel was never created this call has no object to
                            // run on; the state checks above keep the list and impression states
                            // as the only callers.
                            await this.orderListViewModel.UpdateOrderListAsync();
                        }

                        // The remaining paths leave retVal false; only the first start and a
                        // remote open return true.
                        this.openedRemotely = false;
                    }
                }
                // The background flag is cleared after every call on this path, so only the next
                // remote open sees it set.
                this.isPortalInBackground = false;
            }
            
            // On the base path retVal is whatever the base start returned.
            return retVal;
        }

        /// <summary>
        /// Decides whether the client may close. A forced close cancels every download and every
        /// additional file's transfer, closes the portal and returns CloseApplication. Otherwise a
        /// running case file download delays the close, and any Pending additional file denies it.
        /// Example: case file Downloaded and one additional file Pending gives Denied.
        /// </summary>
        public override async Task<RequestToDestroyResponse> RequestToDestroyAsync(bool closeForced, bool disconnectFromServer)
        {
            RequestToDestroyResponse retVal;
            if (closeForced)
            {
                //NOVA-4910: Cancel download
                if (this.downloadCaseFileCancellationTokenSources.Any())
                {
                    // Cancels every download source still listed, not only the most recent one.
                    foreach (var cancellationTokenSource in this.downloadCaseFileCancellationTokenSources)
                    {
                        cancellationTokenSource.Cancel();
                    }
                }

                if (this.RuntimeData.CurrentOrder != null)
                {
                    foreach (File file in this.RuntimeData.CurrentOrder.AdditionalFiles)
                    {
                        // Each additional file's own source is cancelled, whatever the file's
                        // state.
                        file.CancellationTokenSource.Cancel();
                    }
                }

                // Show order is enabled again before the portal is closed with the caller's
                // disconnect flag.
                await this.portalManagerHub.CallEnableShowOrderAsync(true);
                await this.portalManagerHub.CallClosePortalAsync(disconnectFromServer);
                retVal = RequestToDestroyResponse.CloseApplication;
            }
            else
            {
                if (this.RuntimeData.CurrentOrder != null)
                {
                    //#libgit2_248 -> Unsent Dental case files are immediatly downloaded. If the download is not cancelled, the app is closed.
                    var fileState = this.RuntimeData.CurrentOrder.DentalCaseFile.CurrentFileState;
                    // A case file that is still Pending or Initialized delays the close, unless
                    // the speculative-download case below applies.
                    if (fileState == FileState.Pending || fileState == FileState.Initialized)
                    {
                        retVal = RequestToDestroyResponse.Delayed;

                        // With speculative download enabled for the user's company, the download
                        // is cancelled and closing is allowed, except in CheckImpression, where
                        // the preview needs the file.
                        if (this.RuntimeData.User.Company.DownloadCaseFileSpeculative && this.ActiveState != this.CheckImpressionState)//CERCONNECT-81: Do not cancel download for impression-preview
                        {
                            if (this.downloadCaseFileCancellationTokenSources.Any())
                            {
                                foreach (var cancellationTokenSource in this.downloadCaseFileCancellationTokenSources)
                                {
                                    cancellationTokenSource.Cancel();
                                }
                            }
                            // Closing is allowed once the downloads are cancelled.
                            retVal = RequestToDestroyResponse.DestroyApplication;
                        }
                    }
                    else
                    {
                        // Any case file state other than Pending or Initialized allows closing,
                        // subject to the additional file check below.
                        retVal = RequestToDestroyResponse.DestroyApplication;
                    }

                    // The additional files are checked only when closing would otherwise be
                    // allowed; any Pending file changes the answer to Denied.
                    if (retVal == RequestToDestroyResponse.DestroyApplication)
                    {
                        foreach (File file in this.RuntimeData.CurrentOrder.AdditionalFiles)
                        {
                            fileState = file.CurrentFileState;
                            // Denied is set on the first Pending file and stays, because the later
                            // branch only replaces Indifferent.
                            if (fileState == FileState.Pending)
                            {
                                retVal = RequestToDestroyResponse.Denied;
                            }
                            else if (retVal == RequestToDestroyResponse.Indifferent)
                            {
                                retVal = RequestToDestroyResponse.DestroyApplication;
                            }
                        }
                    }
                }
                else
                {
                    retVal = RequestToDestroyResponse.DestroyApplication;
                }
            }
            return retVal;
        }

        /// <summary>
        /// Creates the order on the server only when its Uid is still empty; an order that already
        /// has an id is left unchanged. After creation it adds the restorations and uploads the
        /// case file if one is set. A failed create throws after logging, and callers such as
        /// onLoginAsync report it.
        /// </summary>
        protected override async Task createOrderAsync(Order order)
        {
            if (order.Uid.Equals(Guid.Empty))
            {
                IOrderData cerecConnectOrderData = Container.Resolve<IOrderData>();
                var createOrderResult = new CreateOrderResult();
                try
                {
                    // If the create call throws, the error is shown and the freshly constructed
                    // result decides below whether the method throws as well.
                    createOrderResult = await cerecConnectOrderData.CreateOrderAsync();
                }
                catch (Exception ex)
                {
                    this.MessageHandler.HandleException(ex, true, Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.Serious, PortalClientResourceManager.SiEStringResource.Caption_Error, PortalClientResourceManager.SiEStringResource.ErrorOnCreateNewOrder);
                }
                // The id and number from the server are written onto the order before the
                // restorations are added, because AddRestorationAsync needs the order id.
                if (createOrderResult.Status == CreateOrderResultCode.Ok)
                {
                    MessageHandler.LogDebug($"CreateOrderAsync() - received order uid and order number, uid: {createOrderResult.OrderId}, number: {createOrderResult.OrderNumber}");
                    order.Uid = createOrderResult.OrderId;
                    order.OrderNumber = createOrderResult.OrderNumber;

                    try
                    {
                        // Restoration failures are shown but do not stop the upload below.
                        await createRestorationsAsync(order);
                    }
                    catch (Exception ex)
                    {
                        this.MessageHandler.HandleException(ex, true, Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.Serious, PortalClientResourceManager.SiEStringResource.Caption_Error, PortalClientResourceManager.SiEStringResource.ErrorOnCreateNewRestoration);
                    }

                    // The lock covers only the synchronous part of uploadDentalCaseFile, which is
                    // the file dialog and starting the upload task; the transfer itself runs after
                    // the lock is released.
                    lock (uploadLockObject) //NOVA-2898: Concurrent upload crashes preview; locking
                    {
                        // The check reads the passed order's file, while the upload is started for
                        // RuntimeData.CurrentOrder; the caller in this class passes
                        // RuntimeData.CurrentOrder, so both are the same order there.
                        if (!string.IsNullOrWhiteSpace(order.DentalCaseFile.LocalFileName))
                        {
                            MessageHandler.LogDebug($"createOrderAsync - uploading dental case file for order {RuntimeData.CurrentOrder.Uid}");
                            this.uploadDentalCaseFile(RuntimeData.CurrentOrder);
                        }
                    }
                }
                else
                {
                    MessageHandler.LogWarn($"CreateOrderFailed, status: {createOrderResult.Status}");
                    // The status is included in the thrown message so the caller's error dialog
                    // and log show it.
                    throw new Exception($"Create order failed, status: {createOrderResult.Status}");
                }
            }
        }

        /// <summary>
        /// Creates a follow-up order on the server for an order received by this lab and stores the
        /// full order in createdOrder. Its upload info is marked finished with the "already
        /// uploaded" text. If it has an original order, the purchaser name of that order is copied
        /// over. A non-Ok status throws after logging.
        /// </summary>
        protected virtual async Task createRedirectedOrderAsync(Order order)
        {
            var createOrderResult = new CreateRedirectedOrderResult();
            try
            {
                createOrderResult = await this.portalClientData.CreateRedirectedOrderAsync(order.Uid, true);
            }
            catch (Exception ex)
            {
                this.MessageHandler.HandleException(ex, true, Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.Serious, PortalClientResourceManager.SiEStringResource.Caption_Error, PortalClientResourceManager.SiEStringResource.ErrorOnCreateNewOrder);
            }
            if (createOrderResult.Status == CreateFollowUpOrderResultCode.Ok)
            {
                MessageHandler.LogDebug($"CreateRedirectedOrderAsync() - received order uid and order number, uid: {createOrderResult.RedirectedOrderId}, number: {createOrderResult.OrderNumber}");

                // The server only returns ids, so the complete follow-up order is loaded
                // separately.
                this.createdOrder = await this.getOrderAsync(createOrderResult.RedirectedOrderId);

                // Marked Finished so the list does not offer or show an upload for this order.
                this.createdOrder.OrderUploadInfo.UploadState = FileState.Finished;
                this.createdOrder.OrderUploadInfo.UploadProgressStateString = PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.SENDCONN_SHORTMSG_ALREADYUPLOADED);

                // A second lookup loads the original order, only to copy its purchaser's name.
                if(this.createdOrder.OriginalOrderUid != null)
                {
                    Guid oldOrderUid = (System.Guid)this.createdOrder.OriginalOrderUid;
                    var oldOrder = await this.getOrderAsync(oldOrderUid);
                    this.createdOrder.OriginalPurchaser = oldOrder.Purchaser.Name;
                }
            }
            else
            {
                MessageHandler.LogWarn($"CreateRedirectedOrderFailed, status: {createOrderResult.Status}");
                throw new Exception($"Create redirected order failed, status: {createOrderResult.Status}");
            }
        }

        /// <summary>
        /// Adds each restoration of the order on the server, one after the other, in list order. A
        /// failure is shown and the loop moves on; only a successful restoration gets its server
        /// id.
        /// </summary>
        private async Task createRestorationsAsync(Order order)
        {
            IOrderData cerecConnectOrderData = Container.Resolve<IOrderData>();
            foreach (Restoration restoration in order.Restorations)
            {
                AddRestorationResult createRestorationResult = new AddRestorationResult();
                try
                {
                    // Sends material, material class, final shade and stump shade with a fixed
                    // "{}" as the last argument.
                    createRestorationResult = await cerecConnectOrderData.AddRestorationAsync(order.Uid, restoration.RestorationElements.ToArray(), restoration.Type,
                        restoration.Material.Name, restoration.MaterialClass.Name, restoration.Material.Company,
                        restoration.FinalShade.Guide, restoration.FinalShade.Color,
                        restoration.StumpShade.Guide, restoration.StumpShade.Color, "{}");
                }
                catch (Exception ex)
                {
                    this.MessageHandler.HandleException(ex, true, Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.Serious, PortalClientResourceManager.SiEStringResource.Caption_Error, PortalClientResourceManager.SiEStringResource.ErrorOnCreateNewRestoration);
                }
                if (createRestorationResult.Status == AddRestorationResultCode.Ok)
                {
                    restoration.Uid = createRestorationResult.RestorationId;
                }
            }
        }

        /// <summary>
        /// Runs the action behind a pressed step menu item. Back items save the receiver comment
        /// first. Cancel cancels the case file download and goes back to returnToStateByCancel.
        /// Data management picks the next data view from the active state. Other items go to the
        /// base class, and any exception from it becomes ArgumentOutOfRangeException.
        /// </summary>
        public override async Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
        {
            switch (itemFunction)
            {
                // Saves the comment, hides the step menu, marks the portal as in the background
                // and sets Start directly, so the next OpenOrderAsync or StartAsync can open an
                // order again.
                case SiEPortalStepMenuItemFunction.BackIconToPortalAndCloseCase:
                    await this.UpdateOrderCommentAsync(this.checkOrderViewModel.CommentOfReceiver);
                    this.portalManagerHub.DeleteStepMenu();
                    this.isPortalInBackground = true;
                    await this.portalManagerHub.CallEnableShowOrderAsync(true);
                    await this.portalManagerHub.CallRequestPortalVisibilityAsync(VisibilityMode.Visible);
                    this.ActiveState = this.StartState;
                    break;
                // Leaving CheckImpression makes the hub show its 3D model again before the list
                // opens.
                case SiEPortalStepMenuItemFunction.BackIconCheckOrderToOrderList:
                    await this.UpdateOrderCommentAsync(this.checkOrderViewModel.CommentOfReceiver);
                    if (this.ActiveState.ToString().Equals(this.CheckImpressionState.ToString()))
                    {
                        this.portalManagerHub.CallRequest3DModelVisibility(VisibilityMode.Visible, string.Empty); // (bool)true
                    }
                    await base.GoToStateOrderlistAsync(null);
                    break;
                // Remembers the current state (order list or check order) so that a cancelled or
                // unfinished download can return to it.
                case SiEPortalStepMenuItemFunction.CheckImpression:
                    this.returnToStateByCancel = this.ActiveState; // Back to orderList or checkOrder
                    await this.GoToStateCheckImpressionAsync(this.RuntimeData.CurrentOrder);
                    break;
                case SiEPortalStepMenuItemFunction.AcceptOrDeclineOrderSender:
                    if (this.ActiveState.ToString().Equals(this.CheckImpressionState.ToString()))
                    {
                        this.portalManagerHub.CallRequest3DModelVisibility(VisibilityMode.Visible, string.Empty); // (bool)true
                    }
                    await this.GoToStateAcceptOrderAsync(this.RuntimeData.CurrentOrder);
                    break;
                // Cancelling this source stops the running download. openCaseFileAsync then skips
                // its final updates, and onCheckImpressionAsync leaves the navigation to this
                // branch.
                case SiEPortalStepMenuItemFunction.CancelDentalCaseFileDownload:
                    //NOVA-4910: Cancel download
                    this.RuntimeData.CurrentOrder.DentalCaseFile.CancellationTokenSource.Cancel();

                    // If the file finished just before the cancel, the hub is asked to show the
                    // model again.
                    if (this.RuntimeData.CurrentOrder.DentalCaseFile.CurrentFileState == FileState.Downloaded)
                    {
                        this.portalManagerHub.CallRequest3DModelVisibility(VisibilityMode.Visible, null);
                    }
                    // The same return logic as onCheckImpressionAsync, comparing state names; show
                    // order is enabled again in every case.
                    if (this.returnToStateByCancel.ToString().Equals(this.OrderListState.ToString()))
                    {
                        await base.GoToStateOrderlistAsync(null);
                    }
                    else if (this.returnToStateByCancel.ToString().Equals(this.AcceptOrderState.ToString()))
                    {
                        await this.GoToStateAcceptOrderAsync(this.RuntimeData.CurrentOrder);
                    }
                    else if (this.returnToStateByCancel.ToString().Equals(this.CheckOrderState.ToString()))
                    {
                        await this.GoToStateCheckOrderAsync(this.RuntimeData.CurrentOrder);
                    }
                    await this.portalManagerHub.CallEnableShowOrderAsync(true);
                    break;
                // Shows the waiting indicator while switching views, and hides it again at the end
                // of this case.
                case SiEPortalStepMenuItemFunction.OrderDataManagement:
                {
                    this.showWaitingIndicator();

                    // From EditOrderData, pending changes are handled before the switch to
                    // restoration editing.
                    if (this.ActiveState.ToString().Equals(this.EditOrderDataState.ToString()))
                    {
                        await orderDataViewModel.HandlePossibleChangesOnExitAsync();
                        await this.GoToStateEditRestorationDataAsync(this.RuntimeData.CurrentOrder);
                    }
                    else if (this.ActiveState.ToString().Equals(this.CreateOrderDataState.ToString()))
                    {
                        await this.GoToStateCreateRestorationDataAsync(this.RuntimeData.CurrentOrder);
                    }
                    else if (this.ActiveState.ToString().Equals(this.CheckImpressionState.ToString()))
                    {
                        this.portalManagerHub.CallRequest3DModelVisibility(VisibilityMode.Visible, string.Empty); // (bool)true
                        await this.GoToStateCheckOrderAsync(this.RuntimeData.CurrentOrder);
                    }
                    else if (!this.ActiveState.ToString().Equals(this.EditRestorationDataState.ToString()) && !this.ActiveState.ToString().Equals(this.CreateRestorationDataState.ToString()))
                    {
                        // In any state except restoration data entry or editing the order details
                        // open; in those two states nothing changes.
                        await this.GoToStateCheckOrderAsync(this.RuntimeData.CurrentOrder);
                    }

                    this.hideWaitingIndicator();
                    break;
                }
                default:
                    // Any exception from the base handler, including one for an unknown item, is
                    // replaced by ArgumentOutOfRangeException named after the item.
                    try
                    {
                        await base.DoStepMenuItemFunctionAsync(itemFunction);
                    }
                    catch
                    {
                        throw new ArgumentOutOfRangeException(itemFunction.ToString());
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens restoration data entry. For an order that this user's own company received as
        /// contractor, a follow-up order is created first and becomes the current order. The step
        /// menu is rebuilt unless coming from CreateOrderData, in which case only two items change.
        /// Show order is disabled at the end.
        /// </summary>
        protected override async Task onCreateRestorationData(object sender, StateEventArgs eventArgs)
        {
            IRestorationDataViewModel createRestorationDataViewModel = getViewModel<IRestorationDataViewModel>();

            // A parameter that is not an Order clears the current order.
            this.RuntimeData.CurrentOrder = eventArgs.Parameter as Order;
            if(this.RuntimeData.CurrentOrder != null)
            {
                //NOVA-1676: If this is no new order -> create a follow-up order for lab (change uid of RuntimeData.CurrentOrder)
                if (this.RuntimeData.CurrentOrder.Contractor?.Uid == this.RuntimeData.User.Company.Uid)
                {
                    // Redirects when the contractor's Uid equals the user's company Uid; a missing
                    // contractor compares as null and skips this.
                    await this.createRedirectedOrderAsync(this.RuntimeData.CurrentOrder);
                    // createdOrder was just set by createRedirectedOrderAsync, which throws on
                    // failure, so this is reached only after a follow-up order was created.
                    this.RuntimeData.CurrentOrder = this.createdOrder;
                }
                createRestorationDataViewModel.SetOrder(this.RuntimeData.CurrentOrder);
            }
            else
            {
                // Here the parameter is not an Order, so SetOrder receives null.
                createRestorationDataViewModel.SetOrder(eventArgs.Parameter as Order);
            }

            var view = this.getRestorationDataView();
            if (view != null)
            {
                view.DataContext = createRestorationDataViewModel;
                guiContainerClient.Children.Clear();
                guiContainerClient.Children.Add(view);
            }

            // Coming from CreateOrderData the existing menu is kept and only two items change;
            // every other origin builds the full five-item menu.
            if (eventArgs.LastState != this.CreateOrderDataState)
            {
                this.portalManagerHub.DeleteStepMenu();
                this.portalManagerHub.AddStepmenuItem(this.RuntimeData.ClientType == PortalClientType.CerecBluecam ? SiEPortalStepMenuItemFunction.BackIconEditRestorationDataToOrderlist : SiEPortalStepMenuItemFunction.BackIconEditRestorationDataToLogin, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.BackToOrderList),
               PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.BackToOrderList), "0", true, false, false, false, true, "");
                this.portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.OrderDataManagement, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.Data),
              PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.DataIcon),
              "0", true, true, true, true, true, "");
                this.portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.ImportIOSCAN, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ImportIOSCANFromFile),
              PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.ImportFromFileIconSentTab),
              "0", true, false, false, true, true, "");
                this.portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.SendOrderConnect, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.PlaceOrder),
                PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.PlaceOrderIcon),
                "0", false, false, false, false, true, "");
                this.portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.BrowseCart, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.BrowseCart),
              PortalClientResourceManager.GetResourceImageBrush(PortalClientResourceManager.SiEImageBrushResource.BrowseCartIcon),
              "0", false, false, false, false, true, "");
            }
            else            {
                // Updates only the enabled state of data management and import; null arguments
                // leave those properties unchanged.
                this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderDataManagement, null, true, null, false, false, false, null, null, null);
                this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.ImportIOSCAN, null, false, null, false, false, false, null, null, null);
            }

            AnalyticsHelper.TrackView("CreateRestorationData");

            await this.portalManagerHub.CallEnableShowOrderAsync(false);
        }

        /// <summary>
        /// Reacts to the hub's 3D preview. When it opens, the menu is rebuilt as CheckImpression
        /// and the dock icon hidden; when it closes, the portal shows the preview pane and the
        /// order details open. Two statuses are ignored and any other throws.
        /// </summary>
        public override async Task Preview3DModelStatusChangedAsync(ModelStatus status)
        {
            switch (status)
            {
                case ModelStatus.Opened:
                    this.createRestorationStepMenu(this.CheckImpressionState, this.openedRemotely);
                    portalManagerHub.CallUpdateDockIcon(false);
                    break;
                case ModelStatus.Closed:
                    await this.portalManagerHub.CallRequestPortalVisibilityAsync(VisibilityMode.Preview);
                    await this.GoToStateCheckOrderAsync(this.RuntimeData.CurrentOrder);
                    break;
                // Preview availability and a cancelled download need no reaction here.
                case ModelStatus.ModelPreviewAvailable:
                case ModelStatus.DownloadCanceled:
                    break;
                default:
                    throw new ArgumentOutOfRangeException(nameof(status));
            }
        }

        /// <summary>
        /// Does nothing here except log a warning, and returns a completed task.
        /// </summary>
        public override Task SetShowOrderFlagAsync(bool showOrderEnabled)
        {
            MessageHandler.LogWarn("SetShowOrderFlag not valid in this context");
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Only stores the status; the CheckImpression item picks it up the next time the step menu
        /// is rebuilt.
        /// </summary>
        public override void CaseStatusChanged(CaseStatus status)
        {
            caseStatus = status;
        }

        /// <summary>
        /// Only logs a warning.
        /// </summary>
        public override void OrderStatusChanged(OrderStatus status)
        {
            MessageHandler.LogWarn("OrderStatusChanged not valid in this context");
        }

        /// <summary>
        /// Adds the lab states to the base transitions: a transition from a state with a given
        /// event runs its handler and enters the target state. Start reaches login, list, details
        /// and exit. Details, impression, accept and open case file link to each other, and each
        /// can shut down. Returns InitializedState, which StartAsync sets as ActiveState.
        /// </summary>
        public override State BuildTransitionsTable()
        {
            // The base table is built first, and these entries are added to its Transitions.
            base.BuildTransitionsTable();
            //From start
            this.Transitions.Add(new AsyncTransition(this.StartState, new StateEventArgs((int)States.Login), this.LoginState, this.onLoginAsync));
            this.Transitions.Add(new AsyncTransition(this.StartState, new StateEventArgs((int)States.ShutDownApplication), this.ExitState, this.onExitAsync));
            this.Transitions.Add(new AsyncTransition(this.StartState, new StateEventArgs((int)States.OrderList), this.OrderListState, this.onOrderListAsync));
            this.Transitions.Add(new AsyncTransition(this.StartState, new StateEventArgs((int)States.CheckOrder), this.CheckOrderState, this.onCheckOrder));
            this.Transitions.Add(new AsyncTransition(this.LoginState, new StateEventArgs((int)States.OrderList), this.OrderListState, this.onOrderListAsync));
            this.Transitions.Add(new AsyncTransition(this.LoginState, new StateEventArgs((int)States.CreateRestorationData), this.CreateRestorationDataState, this.onCreateRestorationData));
            // Plain Transition entries use the handlers without async (onOrderModel,
            // onAcceptOrder, onOrderListFromWorkticket); all others are AsyncTransition.
            this.Transitions.Add(new Transition(this.OrderListState, new StateEventArgs((int)States.CreatePurchaseOrderModel), this.OrderModelState, this.onOrderModel));
            this.Transitions.Add(new AsyncTransition(this.OrderListState, new StateEventArgs((int)States.ShutDownApplication), this.ExitState, this.onExitAsync));
            this.Transitions.Add(new AsyncTransition(this.OrderListState, new StateEventArgs((int)States.OpenDentalCaseFile), this.OpenDentalCaseFileState, this.onOpenDentalCaseFileAsync));
            this.Transitions.Add(new AsyncTransition(this.OrderListState, new StateEventArgs((int)States.CreateOrderData), this.CreateOrderDataState, this.onCreateOrderDataAsync));
            this.Transitions.Add(new AsyncTransition(this.CheckOrderState, new StateEventArgs((int)States.CheckImpression), this.CheckImpressionState, this.onCheckImpressionAsync));
            this.Transitions.Add(new AsyncTransition(this.CheckOrderState, new StateEventArgs((int)States.OrderList), this.OrderListState, this.onOrderListAsync));
            // The accept view can be reached from details, impression and open case file, which
            // all set the current order for it.
            this.Transitions.Add(new Transition(this.CheckOrderState, new StateEventArgs((int)States.AcceptOrDeclineOrder), this.AcceptOrderState, this.onAcceptOrder));
            this.Transitions.Add(new AsyncTransition(this.CheckOrderState, new StateEventArgs((int)States.ShutDownApplication), this.ExitState, this.onExitAsync));//3769: important because otherwise it remains running in background, because the state is not updated
            this.Transitions.Add(new Transition(CheckImpressionState, new StateEventArgs((int)States.AcceptOrDeclineOrder), this.AcceptOrderState, this.onAcceptOrder));
            this.Transitions.Add(new AsyncTransition(CheckImpressionState, new StateEventArgs((int)States.CheckOrder), this.CheckOrderState, this.onCheckOrder));
            this.Transitions.Add(new AsyncTransition(CheckImpressionState, new StateEventArgs((int)States.OrderList), this.OrderListState, this.onOrderListAsync));
            this.Transitions.Add(new AsyncTransition(CheckImpressionState, new StateEventArgs((int)States.ShutDownApplication), this.ExitState, this.onExitAsync));//3769: important because otherwise it remains running in background, because the state is not updated
            this.Transitions.Add(new AsyncTransition(this.AcceptOrderState, new StateEventArgs((int)States.OrderList), this.OrderListState, this.onOrderListAsync));
            this.Transitions.Add(new Transition(this.AcceptOrderState, new StateEventArgs((int)States.CreatePurchaseOrderModel), this.OrderModelState, this.onOrderModel));
            this.Transitions.Add(new AsyncTransition(this.AcceptOrderState, new StateEventArgs((int)States.CheckImpression), this.CheckImpressionState, this.onCheckImpressionAsync));
            this.Transitions.Add(new AsyncTransition(this.AcceptOrderState, new StateEventArgs((int)States.CheckOrder), this.CheckOrderState, this.onCheckOrder));
            this.Transitions.Add(new AsyncTransition(this.AcceptOrderState, new StateEventArgs((int)States.ShutDownApplication), this.ExitState, this.onExitAsync));//3769: important because otherwise it remains running in background, because the state is not updated
            this.Transitions.Add(new AsyncTransition(this.OpenDentalCaseFileState, new StateEventArgs((int)States.OrderList), this.OrderListState, this.onOrderListAsync));
            this.Transitions.Add(new AsyncTransition(this.OpenDentalCaseFileState, new StateEventArgs((int)States.CheckOrder), this.CheckOrderState, this.onCheckOrder));
            this.Transitions.Add(new Transition(this.OpenDentalCaseFileState, new StateEventArgs((int)States.AcceptOrDeclineOrder), this.AcceptOrderState, this.onAcceptOrder));
            this.Transitions.Add(new AsyncTransition(this.OpenDentalCaseFileState, new StateEventArgs((int)States.ShutDownApplication), this.ExitState, this.onExitAsync));//3769: important because otherwise it remains running in background, because the state is not updated
            this.Transitions.Add(new AsyncTransition(this.OrderModelState, new StateEventArgs((int)States.OrderList), this.OrderListState, this.onOrderListAsync));
            // Lets the flow go back from AddToCart to order data entry, which onAddToCartAsync
            // uses when the overdue warning is declined.
            this.Transitions.Add(new AsyncTransition(this.AddToCartState, new StateEventArgs((int)States.CreateOrderData), this.CreateOrderDataState, this.onCreateOrderDataAsync)); //Happens when the user quits OrderModel by pressing the back-button
            this.Transitions.Add(new Transition(this.ViewWorkTicketState, new StateEventArgs((int)States.OrderList), this.OrderListState, this.onOrderListFromWorkticket));

            // The starting state is returned, not assigned here; StartAsync assigns it.
            return this.InitializedState;
        }
        
        /// <summary>
        /// Dispatches requests from the views and from the hub: it navigates, shows progress on the
        /// dock icon, or changes list filters. Requests that need an order throw
        /// ArgumentNullException without one. Unhandled requests go to the base class, and any
        /// exception from it is logged as unsupported instead of rethrown.
        /// </summary>
        public override async Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null)
        {
            // Null when arg is not an Order, such as a List<Order>, a File or an int.
            Order order = arg as Order;

            switch (actionRequest)
            {
                case StateMachineActionRequest.OrderListRequested:
                    this.showWaitingIndicator();
                    await base.GoToStateOrderlistAsync(null);
                    this.hideWaitingIndicator();
                    break;
                // One client type closes the portal and asks first only if uploads are running;
                // other types send the portal to the background instead of closing.
                case StateMachineActionRequest.CloseApplicationRequested:
                    if (this.RuntimeData.ClientType == PortalClientType.CerecBluecam)
                    {
                        bool closePortal = true;

                        // Collects only uploads still in the Uploading state, to decide whether
                        // the user must confirm.
                        var orderUploadInfos = this.RuntimeData.OrderUploadInfoDictionary.Values.Where(uploadInfo => uploadInfo.UploadState == FileState.Uploading).ToList();
                        if (orderUploadInfos.Count > 0) //only ask for confirmation if there are cancelable uploads
                        {
                            closePortal = this.MessageHandler.ShowYesNoMessageBox(string.Empty, PortalClientResourceManager.Instance.GetResourceString(PortalClientResourceManager.SiEStringResource.ASK_Close_Application));
                            if (closePortal)
                            {
                                this.cancelUploads(orderUploadInfos);
                            }
                        }

                        if (closePortal)
                        {
                            await this.portalManagerHub.CallEnableShowOrderAsync(true);
                            await this.GoToStateExitAsync(null);
                        }
                    }
                    else
                    {
                        // Sending the portal to the background lets the next StartAsync or
                        // OpenOrderAsync treat an incoming order as opened remotely.
                        this.isPortalInBackground = true;
                        await this.portalManagerHub.CallRequestPortalVisibilityAsync(VisibilityMode.Visible);
                    }

                    break;
                // Delegates the actual closing to closePortalClientAsync.
                case StateMachineActionRequest.CloseConnectRequested:
                    await closePortalClientAsync();
                    break;
                // Opening the order model needs an order; without one a warning is logged and the
                // request throws.
                case StateMachineActionRequest.OrderModelRequested:
                    if (order != null)
                    {
                        this.showWaitingIndicator();
                        await this.GoToStateOrderModelAsync(order);
                        this.hideWaitingIndicator();
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.OrderModelRequested - arg is null");
                        throw new ArgumentNullException(nameof(arg));
                    }
                    break;
                // Sets the list filter checkbox before opening the list. The single order passed
                // on is not a List<Order>, so onOrderListAsync only refreshes the list.
                case StateMachineActionRequest.AcceptOrderRequested:
                    this.inLabOrderListViewModel.AcceptedInLabOrdersIsChecked = true;
                    await this.GoToStateOrderlistAsync(order);
                    break;
                case StateMachineActionRequest.DeclineOrderRequested:
                    this.inLabOrderListViewModel.DeclinedInLabOrdersIsChecked = true;
                    await this.GoToStateOrderlistAsync(order);
                    break;
                // Both restoration requests only open the order list here.
                case StateMachineActionRequest.DownloadAndOpenRestorationRequested:
                    await base.GoToStateOrderlistAsync(null);
                    break;
                case StateMachineActionRequest.OpenRestorationRequested:
                    await base.GoToStateOrderlistAsync(null);
                    break;
                // Re-enables the CheckImpression item once a case file is reported available; any
                // other argument only logs a warning.
                case StateMachineActionRequest.CaseFileAvailable:
                    if (arg is File)
                    {
                        // allow to leave impression-preview
                        this.portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.CheckImpression, true, false, true, false, false, false, false, null, null);
                    }
                    else
                    {
                        MessageHandler.LogWarn("argument not of Type File");
                    }
                    break;
                case StateMachineActionRequest.OpenDentalCaseFile:
                    if (order != null)
                    {
                        //SIV-2530 enables return to prior view after opening archived idc
                        this.returnToStateByCancel = this.ActiveState;

                        // The return state is saved first, so that cancelling or failing the
                        // download goes back to where the request came from.
                        this.showWaitingIndicator();
                        await this.GoToStateOpenDentalCaseFileAsync(order);
                        this.hideWaitingIndicator();
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.OpenDentalCaseFile - arg is null");
                        throw new ArgumentNullException(nameof(arg));
                    }
                    break;
                case StateMachineActionRequest.ShowUploadProgress:
                    portalManagerHub.CallUpdateDockIcon(true, 0);
                    break;
                case StateMachineActionRequest.UploadFinished:
                    portalManagerHub.CallUpdateDockIcon(false, 0);
                    break;
                // Only an int argument updates the dock icon's progress; anything else is ignored.
                case StateMachineActionRequest.UploadProgress:
                    if (arg is int)
                    {
                        int progress = (int)arg;
                        portalManagerHub.CallUpdateDockIcon(false, progress);
                    }
                    break;
                case StateMachineActionRequest.EditRestorationDataRequested:
                    if (order != null)
                    {
                        await this.GoToStateCreateRestorationDataAsync(order);
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.CreateRestorationData - arg is null");
                        throw new ArgumentNullException(nameof(arg));
                    }
                    break;
                // One order loads the list filtered by that order's state, several orders load
                // Submitted, Accepted and Received, and an empty list changes nothing.
                case StateMachineActionRequest.BrowseOrdersRequested:
                    if (arg is List<Order>)
                    {
                        List<Order> orders = arg as List<Order>;
                        if (orders.Count == 1)
                        {
                            this.inLabOrderListViewModel.ChangeView();
                            await this.orderListViewModel.LoadOrdersAsync(
                                new List<OrderState> {orders.First().State});
                        }
                        else if (orders.Count > 1)
                        {
                            this.inLabOrderListViewModel.ChangeView();
                            await this.orderListViewModel.LoadOrdersAsync(new List<OrderState> { OrderState.Submitted, OrderState.Accepted, OrderState.Received });
                        }
                    }
                    break;
                default:
                    // Any exception from the base handler is caught and logged as an unsupported
                    // action, so the caller does not see it.
                    try
                    {
                        await base.HandleStateMachineActionRequestAsync(actionRequest, arg);
                    }
                    catch
                    {
                        MessageHandler.LogWarn($"Action \"{actionRequest}\" not supported");
                    }
                    break;
            }
        }

        /// <summary>
        /// Opens an order from outside. The remote flag is kept once set, and is also set when the
        /// portal was in the background. The state is reset to Start so the Start-to-CheckOrder
        /// transition applies; the result is always true.
        /// </summary>
        public override async Task<bool> OpenOrderAsync(Order order)
        {
            this.openedRemotely = this.isPortalInBackground || this.openedRemotely;

            //NOVA-1667: Simulate start; necessary to show the restoration in a preview-pane and not in the portal, but not always (e.g. update of an open restoration)
            this.ActiveState = this.StartState;

            // The result is true even if the transition did not show the order.
            await this.GoToStateCheckOrderAsync(order);
            return true;
        }

        /// <summary>
        /// Refreshes the list only while the order list is active; otherwise the new order appears
        /// on the next list load. Always returns true.
        /// </summary>
        public override async Task<bool> AddNewOrderAsync(Order order)
        {
            if (this.ActiveState.ToString().Equals(this.OrderListState.ToString()))
            {
                await this.orderListViewModel.UpdateOrderListAsync();
            }

            return true;
        }

        /// <summary>
        /// Sends the OrderList event with a single order as parameter; onOrderListAsync treats a
        /// non-list parameter like no parameter and refreshes.
        /// </summary>
        public virtual async Task GoToStateOrderlistAsync(Order order)
        {
            await this.changeStateAsync(
                States.OrderList,
                order);
        }

        //NOVA-2900
        public virtual async Task UpdateOrderCommentAsync(string newComment)
        {
            // Saves the receiver's comment as the current order's first comment, but only when it
            // differs. Example: stored "ok" and new "ok" do nothing, and a null new comment with
            // no stored comment does nothing either.
            Order currentOrder = RuntimeData.CurrentOrder;
            OrderComment currentComment = currentOrder?.OrderComments.FirstOrDefault();
            if (currentOrder != null && currentComment?.Comment != newComment)
            {
                // An order with no comment gets a new one, added to its list before the text is
                // set.
                if (currentComment == null)
                {
                    currentComment = new OrderComment();
                    currentOrder.OrderComments.Add(currentComment);
                }
                // The local comment is updated before the server call, so a failed save still
                // leaves the new text on the order.
                currentComment.Comment = newComment;
                try
                {
                    // A failed save is shown to the user and not rethrown, so the back navigation
                    // that calls this still goes on.
                    await portalClientData.SaveOrderCommentAsync(currentOrder.Uid, newComment);
                }
                catch (Exception ex)
                {
                    this.MessageHandler.HandleException(ex, true, Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums.PortalMessageBoxType.Serious, PortalClientResourceManager.SiEStringResource.Caption_Error, PortalClientResourceManager.SiEStringResource.SaveCommentHasFailed);
                }
            }
        }
    }
}
