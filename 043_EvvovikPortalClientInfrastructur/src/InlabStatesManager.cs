/*
 * Runs the portal client as a state machine. BuildTransitionsTable registers which handler runs
 * for each pair of state and numbered event, and each handler swaps a view into a GUI panel,
 * rebuilds the step menu and calls the order, company or file-transfer services. Case files are
 * downloaded either speculatively in the background or on demand through downloadCaseFileAsync.
 * Their cancellation sources are tracked so that a newer download, a hidden check-order view or a
 * forced close can stop them, and their progress is mirrored into the dock icon and the step menu.
 * Step-menu clicks arrive at DoStepMenuItemFunctionAsync, and host requests arrive at
 * HandleStateMachineActionRequestAsync, StartAsync and OpenOrderAsync; most of these end in
 * GoToState... calls. RuntimeData.CurrentOrder and RuntimeData.UserRoleFilter are the shared state
 * that most handlers read and overwrite. StartAsync has to run first, because it builds the
 * transition table and sets the initial state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Application = System.Windows.Application;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;
using Unity;
using SiCommonPortalInterface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.GoogleAnalytics;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using static Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums;
using Evvovik.PortalClient.Domain.Model.Nova;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.NavigationService.Views;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using ResourceManager = Evvovik.PortalClient.Domain.PortalClientResourceManager;
using File = Evvovik.PortalClient.Domain.Model.File;

namespace Evvovik.PortalClient.InfrastructureService
{
    /// <summary>
    /// Extends the base order-sending state machine with contractor order lists, checking and
    /// accepting orders, 3D impression preview, and case-file download. It also overrides the
    /// start, close and role-check template methods.
    /// </summary>
    public class InlabStatesManager : OrderSendingStatesManager
    {
        #region fields

        /// <summary>
        /// Taken from RuntimeData.GuiControlClient at construction. The check-order, accept-order
        /// and order-model views are placed here, while list and restoration views go into the base
        /// class's guiContainerClient.
        /// </summary>
        private readonly Panel guiContainer;

        /// <summary>
        /// Created on the first onCheckOrder and reused afterwards. onAcceptOrder binds whatever
        /// instance this field holds, and DoStepMenuItemFunctionAsync clears its Comment after
        /// saving.
        /// </summary>
        protected IAcceptOrDeclineOrderViewModel acceptOrDeclineOrderViewModel;
        /// <summary>
        /// Replaced with a fresh view model on every onOrderModel call, so no state carries over
        /// between two order-model screens.
        /// </summary>
        private IPurchaseOrderModelViewModel purchaseOrderModelViewModel; // the order-model purchase, from InlabStatesManager.2.cs
        /// <summary>
        /// Created once, in onCheckOrder, and kept for later calls. Its CommentOfReceiver is the
        /// text that the close and hide step-menu actions save through UpdateOrderCommentAsync.
        /// </summary>
        protected ICheckOrderViewModel checkOrderViewModel;

        /// <summary>
        /// The most recently started case-file download. A new call to downloadCaseFileAsync
        /// cancels it before starting, so only the latest download keeps running unless its own
        /// source was replaced.
        /// </summary>
        private CancellationTokenSource lastCaseFileDownloadCancellationTokenSource;
        /// <summary>
        /// Holds every download source that has not finished yet. Entries are removed when their
        /// download completes, and a forced RequestToDestroyAsync cancels every source still
        /// listed.
        /// </summary>
        private readonly List<CancellationTokenSource> downloadCaseFileCancellationTokenSources = new List<CancellationTokenSource>();

        /// <summary>
        /// Set when the streaming download starts. It is the reference point for the remaining-time
        /// estimate in updateStepMenuDentalCaseFileTransferProgress.
        /// </summary>
        private DateTime caseFileDownloadStart;
        /// <summary>
        /// The bytes already on disk before the current download resumed. Progress for the time
        /// estimate is measured only over the part still to fetch.
        /// </summary>
        private long caseFileAlreadyDownloadedBytes = 0;
        /// <summary>
        /// Filled by StartAsync from the host and updated by CaseStatusChanged. Only
        /// READY_TO_PROCESS enables the next-step (3D preview) entry in createRestorationStepMenu.
        /// </summary>
        private CaseStatus caseStatus;
        /// <summary>
        /// Records the state to return to when a case-file open or preview is cancelled or fails.
        /// It is set by the next-step action and by the OpenDentalCaseFile request, and read by
        /// onCheckImpressionAsync and the cancel action.
        /// </summary>
        protected State returnToStateByCancel;
        /// <summary>
        /// Created lazily by onContractorOrderListAsync and kept for the session. It is separate
        /// from the purchaser list view, so each list keeps its own view model and filters.
        /// </summary>
        protected ContentControl contractorOrderListView;

        #endregion

        #region propertys

        protected override IOrderListViewModel orderListViewModel { get; set; }

        #endregion

        public InlabStatesManager(IRuntimeData runtimeData, IMessageHandler messageHandler, IPortalClientData portalClientData, IUnityContainer container, IPortalManagerHub portalManagerHub)
            : base(runtimeData, messageHandler, portalClientData, container, portalManagerHub)
        {
            // Views that replace the current screen clear this panel's children first, so it holds
            // one view at a time.
            guiContainer = runtimeData.GuiControlClient;
            // The static resource manager is given the message handler before any resource lookup
            // that this instance triggers.
            ResourceManager.SetMessageHandler(messageHandler);
        }

        #region methods

        /// <summary>
        /// Returns a new view on every call. Each onCheckOrder therefore attaches its
        /// IsVisibleChanged handler to a fresh control, not to a shared one.
        /// </summary>
        protected virtual ContentControl getOrderView()
        {
            return new InLabCheckOrderView();
        }

        /// <summary>
        /// Subscribed by openCaseFileAsync for the length of one download and removed afterwards.
        /// Only TransferProgress changes reach the UI update; every other property is ignored.
        /// </summary>
        private void handleCaseFilePropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Events raised by anything other than a File are ignored.
            var file = sender as File;
            if (file == null)
                return;

            switch (args.PropertyName)
            {
                case "TransferProgress":
                    // Dispatcher.Invoke runs the update synchronously on the UI thread. The
                    // step-menu and dock-icon calls then execute there, whatever thread raised the
                    // event.
                    Application.Current.Dispatcher.Invoke(new Action(() => updateStepMenuDentalCaseFileTransferProgress(file)));
                    break;
            }
        }

        /// <summary>
        /// Shows the overall percentage in the dock icon and in the info step item. The remaining
        /// time is estimated from how much of this session's share has arrived. Nothing is updated
        /// when no bytes remain beyond those present at start.
        /// </summary>
        private void updateStepMenuDentalCaseFileTransferProgress(File file)
        {
            // For example, a 1000-byte file with 200 bytes already on disk leaves newBytes = 800.
            var newBytes = file.FileSize - caseFileAlreadyDownloadedBytes;
            if (newBytes > 0)
            {
                // Continuing the example, with 600 bytes transferred the result is (600 - 200) /
                // 800 * 100 = 50, meaning half of this session's bytes have arrived. The cast to
                // double keeps the division from truncating to zero.
                var completionOfDownloadedFile = Convert.ToInt32((double)(file.TransferredBytes - caseFileAlreadyDownloadedBytes) / newBytes * 100);
                var transferProgress = file.TransferProgress;
                portalManagerHub.CallUpdateDockIcon(true, transferProgress, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.LB_WAITINDIGATOR_DOWNLOADPROGRESS));
                var remainingTime = TransferTimeHelper.CalculateRemainingTime(completionOfDownloadedFile, caseFileDownloadStart);
                var remainingTimeString = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.LB_WAITINDIGATOR_DOWNLOADPROGRESS)
                    + ": " + transferProgress + "%\n" + PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.GE_UTOXT_REMAINING_TIME) + " " + remainingTime;
                // The step menu takes progress as a fraction, so a TransferProgress of 50 becomes
                // 0.5. The text shows the same percentage and the remaining time on two lines.
                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.FUNCTION_INFO, true, false, true, false, false, false, false, transferProgress / 100.0, remainingTimeString);
            }
        }

        /// <summary>
        /// Lets the user pick a case file only for redirected orders (OriginalOrderUid set) or
        /// orders not yet placed (State None). Other orders keep their existing LocalFileName. It
        /// then resets the order's upload info, registers it in RuntimeData, and starts
        /// uploadCaseFileAsync on a separate task, whose failures are only logged.
        /// </summary>
        protected override void uploadDentalCaseFile(Order currentOrder)
        {
            if (currentOrder.OriginalOrderUid != null || currentOrder.State == OrderState.None)
            {
                var openFileDlg = new OpenFileDialog
                {
                    Multiselect = false,
                    Title = ResourceManager.Instance.GetResourceString(SiEStringResource.WS_CAPTION_SELECT_DENTALCASEFILE),
                    Filter = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.WS_FILE_SELECT_FILTER_INLAB)
                };

                var result = openFileDlg.ShowDialog();

                // ShowDialog returns a nullable bool, so both null and false count as cancelled,
                // and the order's file names then stay as they were.
                if (result != null && result.Value)
                {
                    var fileInfo = new FileInfo(openFileDlg.FileName);

                    // 2147483648 bytes is 2 GiB. A larger file only shows an error box and is not
                    // assigned to the order.
                    if (fileInfo.Length > 2147483648)
                    {
                        MessageHandler.ShowMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.WS_CAPTION_ERROR),
                            PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.MO_TXT_MAXFILESIZELIMIT),
                            PortalMessageBoxType.eMBT_YesNo | PortalMessageBoxType.eMBT_IconError);
                    }
                    else
                    {
                        // FileName keeps just the name for display and upload, and LocalFileName
                        // keeps the full path to read from.
                        currentOrder.DentalCaseFile.FileName = Path.GetFileName(openFileDlg.FileName);
                        currentOrder.DentalCaseFile.LocalFileName = openFileDlg.FileName;
                    }
                }
            }

            // The info is added only once per order Uid. Calling this again for the same order
            // reuses the entry, and the lines below reset it in place.
            if (!RuntimeData.OrderUploadInfoDictionary.ContainsKey(currentOrder.Uid))
            {
                RuntimeData.OrderUploadInfoDictionary.Add(currentOrder.Uid, currentOrder.OrderUploadInfo);
            }

            // These resets run whatever the dialog outcome was. The upload then starts with
            // whichever LocalFileName the order holds at that point.
            currentOrder.OrderUploadInfo.UploadProgress = 0;
            currentOrder.OrderUploadInfo.UploadState = FileState.Uploading;
            currentOrder.OrderUploadInfo.UploadProgressStateString = string.Empty;
            currentOrder.OrderUploadInfo.RemainingTime = null;
            currentOrder.PropertyChanged += currentOrder_PropertyChanged;
            showUploadProgressInDockIcon(currentOrder);

            // Resolved again on every call. uploadCaseFileAsync and the later add-to-cart copy use
            // whatever instance was stored last.
            streamingFileTransferData = Container.Resolve<IStreamingFileTransferData>();

            // The upload runs off the calling thread, so the method returns before any bytes are
            // sent. Progress is reported through the order's upload info and the dock icon.
            Task.Factory.StartNew(()=> uploadCaseFileAsync(currentOrder))
                .ContinueWith(t =>
                {
                    if (t.Exception != null){
                        MessageHandler.LogError("An error occurred in uploadCaseFileTask.", t.Exception);
                    }
                });
        }

        /// <summary>
        /// Rebuilds the step menu shown for checking an order. The entries are hide or close, show
        /// order, open 3D preview, and, for contractors viewing an ordered order, accept or
        /// decline. The state name decides which entry is drawn as selected.
        /// </summary>
        private void createRestorationStepMenu(State activeState, bool remotelyOpened)
        {
            portalManagerHub.DeleteStepMenu();
            // When the portal was opened remotely the first entry closes it; otherwise it only
            // hides the portal.
            portalManagerHub.AddStepmenuItem(remotelyOpened ? SiEPortalStepMenuItemFunction.FUNCTION_CLOSE : SiEPortalStepMenuItemFunction.FUNCTION_HIDE,
                ResourceManager.Instance.GetResourceString(SiEStringResource.MO_BT_HIDE), ResourceManager.GetResourceImageBrush(SiEImageBrushResource.br_com_btnmnu_hiddenVisionPortal), "0", true, false, false, false, true, "");

            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.FUNCTION_OPEN_EDIT,
                ResourceManager.Instance.GetResourceString(SiEStringResource.MO_BT_SHOW), ResourceManager.GetResourceImageBrush(SiEImageBrushResource.br_com_btnmnu_restaurationData), "0", true, activeState.ToString().Equals(CheckOrderState.ToString()), false, false, true,
                "");
            // The preview entry is enabled only when the host reports READY_TO_PROCESS and the
            // current order's case file is not archived.
            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.FUNCTION_NEXT_STEP,
                ResourceManager.Instance.GetResourceString(SiEStringResource.MO_BT_OPEN_INUMERO), ResourceManager.GetResourceImageBrush(SiEImageBrushResource.br_com_btnmnu_restaurationGaphical), "0", this.caseStatus == CaseStatus.READY_TO_PROCESS && !RuntimeData.CurrentOrder.IsDentalCasefileArchived, activeState.ToString().Equals(CheckImpressionState.ToString()), false, false, true,
                "");

            // The accept entry appears only for an order in the Ordered state and a user whose
            // role filter includes Contractor. It is enabled only if the user has both the accept
            // and reject workflows.
            if (RuntimeData.CurrentOrder != null && RuntimeData.CurrentOrder.State == OrderState.Ordered && RuntimeData.UserRoleFilter.HasFlag(UserRole.Contractor))
            {
                portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.FUNCTION_ACCEPT,
                ResourceManager.Instance.GetResourceString(SiEStringResource.MO_BT_ACCEPTORDECLINE), ResourceManager.GetResourceImageBrush(SiEImageBrushResource.br_com_btnmnu_accept),
                "0", RuntimeData.UserWorkflows.Contains("Lab_Order_Accept") && RuntimeData.UserWorkflows.Contains("Lab_Order_Reject"), activeState.ToString().Equals(AcceptOrderState.ToString()), false, false, true, "");
            }
        }

        /// <summary>
        /// Creates the base class's message center and listens for company-account updates.
        /// prepareClosingAsync removes that subscription again.
        /// </summary>
        private void startMessageCenter(Guid userId, Guid sessionId)
        {
            createMessageCenter(userId, sessionId);
            messageCenter.CompanyAccountUpdated += OnCompanyAccountUpdated;
        }

        /// <summary>
        /// Refreshes RuntimeData.User and Company when the message center reports a company-account
        /// change. Because it is async void, its errors go only through the handler below and are
        /// not seen by the event raiser.
        /// </summary>
        private async void OnCompanyAccountUpdated()
        {
            IUserData userData = Container.Resolve<IUserData>();
            GetUserDetailResult userResult = new GetUserDetailResult();

            try
            {
                // If the call throws, the exception is reported and the default result created
                // above is evaluated instead.
                userResult = await userData.GetUserAsync();
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.WS_CAPTION_ERROR, SiEStringResource.MO_TXT_ERROR_UPDATE_USER, SiEStringResource.NI_ERROR_RESTART_CLIENT, true, true);
            }

            if (userResult.Status == GetUserResultCode.GetUserDetailSuccessful)
            {
                // Company is taken from the freshly loaded user, so both stay consistent with each
                // other.
                RuntimeData.User = userResult.User;
                RuntimeData.Company = userResult.User.Company;
            }
            else
            {
                MessageHandler.LogWarn(string.Format("OnCompanyAccountUpdated  - GetCompanyAsync failed: {0}", userResult.Status));
            }
        }

        #endregion

        #region Nova API Logic

        /// <summary>
        /// Returns a new view on every call. A subclass can override it to supply a different
        /// accept-or-decline view.
        /// </summary>
        protected virtual ContentControl getAcceptOrderView()
        {
            return new AcceptOrderView();
        }

        /// <summary>
        /// Returns a new view on every call. onOrderModel still checks for null, so an override can
        /// return null to skip showing a view.
        /// </summary>
        protected virtual ContentControl getOrderModelView()
        {
            return new OrderModelView();
        }

        #endregion

        /// <summary>
        /// Adds the order to the cart and then submits only that order from the cart. It returns
        /// true only when both server calls report success. If adding fails, submitting is never
        /// attempted and the result is false.
        /// </summary>
        protected virtual async Task<bool> addOrderAndSubmitCart(Order order)
        {
            bool success = false;

            IOrderData cerecConnectOrderData = Container.Resolve<IOrderData>();

            AddOrderToCartResult addToCartResult = new AddOrderToCartResult();
            try
            {
                // When this throws, the exception is reported and the default result created above
                // decides the next branch.
                addToCartResult = await cerecConnectOrderData.AddOrderToCartAsync(order);
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.WS_CAPTION_ERROR, SiEStringResource.MO_TXT_ERROR_ADDCART, SiEStringResource.NI_ERROR_RESTART_CLIENT, true, true);
            }

            if (addToCartResult.Status == AddOrderToCartResultCode.AddOrderToCartSuccessful)
            {
                // The order is marked InCart locally as soon as adding succeeds, even if the
                // submit below then fails.
                order.State = OrderState.InCart;
                await  portalManagerHub.CallEnableShowOrderAsync(true);

                SubmitCartResult submitResult = new SubmitCartResult();
                try
                {
                    // The submit uses the stored user name and password hash and passes a single
                    // order Uid, so other cart contents are not submitted.
                    submitResult = await cerecConnectOrderData.SubmitSelectedOrdersFromCartAsync(RuntimeData.User.Username, RuntimeData.UserPasswordHash, new[] { order.Uid });
                }
                catch (Exception ex)
                {
                    MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.WS_CAPTION_ERROR, SiEStringResource.MO_TXT_ERROR_ADDCART, SiEStringResource.NI_ERROR_RESTART_CLIENT, true, true);
                }

                success = submitResult.Status == SubmitCartResultCode.SubmitCartSuccessful && addToCartResult.Status == AddOrderToCartResultCode.AddOrderToCartSuccessful;
            }
            return success;
        }

        /// <summary>
        /// Handles the one-click path. Only the first order in the parameter list is added and
        /// submitted, but all listed orders are then highlighted in the purchaser list. An empty
        /// list makes the index access throw.
        /// </summary>
        protected override async Task onAddToCartAndSubmitAsync(object sender, StateEventArgs args)
        {
            var listOfSubmittedOrders = args.Parameter as List<Order>;
            // A parameter that is not a List<Order> skips the server calls and ends in the logged
            // failure branch.
            bool success = listOfSubmittedOrders != null ;
            if (success)
            {
                success = await addOrderAndSubmitCart(listOfSubmittedOrders[0]);
            }
            if (success)
            {
                portalManagerHub.DeleteStepMenu();
                // onOrderListAsync rebuilds or refreshes the purchaser list before
                // ShowSubmittedOrdersAsync is called. The purchaser view therefore exists by the
                // time it is cast here.
                await onOrderListAsync(sender, args);
                await ((IInLabOrderListViewModel)purchaserOrderListView.DataContext).ShowSubmittedOrdersAsync(listOfSubmittedOrders);
                AnalyticsHelper.TrackView("OrderList");
            }
            else
            {
                MessageHandler.LogError("AddToCart or submit on oneClick-submit failed.");
            }
        }

        /// <summary>
        /// Adds an order to the cart after reloading it from the server. If its return date has
        /// passed, the user must confirm first. Redirected orders use the redirected-order call;
        /// others use the normal add call and copy the case file into the transfer storage. On
        /// confirmation the flow ends in the purchaser order list; on refusal it goes back to
        /// order-data entry.
        /// </summary>
        protected override async Task onAddToCartAsync(object sender, StateEventArgs args)
        {
            Order order = (Order)args.Parameter;

            Order newestVersionOfOrder = await getOrderAsync(order.Uid);

            // Only the abstract restoration string is taken from the newest server version. All
            // other fields of the passed order are kept.
            order.AbstractRestorationString = newestVersionOfOrder.AbstractRestorationString;

            MessageHandler.LogDebug(string.Format("Adding order {0} to cart", order.Uid));

            // GetValueOrDefault turns a missing return date into DateTime.MinValue, which is
            // always earlier than now, so the warning is shown in that case too.
            var returnDate = newestVersionOfOrder.ReturnDate.GetValueOrDefault();
            var doCreateOrder = true;
            if (returnDate < DateTime.Now)
            {
                // The date in the warning uses the short date pattern of the session culture, not
                // the machine culture.
                var culture = new CultureInfo(RuntimeData.EnvironmentData.Culture);
                doCreateOrder = MessageHandler.ShowYesNoMessageBox(
                    ResourceManager.Instance.GetResourceString(SiEStringResource.WS_CAPTION_ERROR),
                    string.Format(ResourceManager.Instance.GetResourceString(SiEStringResource.MO_TXT_WARNING_ORDERRETURNDATE), returnDate.ToString(culture.DateTimeFormat.ShortDatePattern, culture.DateTimeFormat)));
            }
            if (doCreateOrder)
            {
                try
                {
                    if (order.OriginalOrderUid != null)
                    {
                        AddRedirectedOrderToCartResult addToCartResult = new AddRedirectedOrderToCartResult();

                        addToCartResult = await portalClientData.AddRedirectedOrderToCartAsync(order);
                        MessageHandler.LogDebug(string.Format("AddRedirectedToCart result: {0}", addToCartResult.Status));
                        if (addToCartResult.Status == AddRedirectedOrderToCartResultCode.AddRedirectedOrderToCartSuccessful)
                        {
                            order.State = OrderState.InCart;
                            await portalManagerHub.CallEnableShowOrderAsync(true);
                        }
                    }
                    else
                    {
                        AddOrderToCartResult addToCartResult = new AddOrderToCartResult();
                        var cerecConnectOrderData = Container.Resolve<IOrderData>();
                        addToCartResult = await cerecConnectOrderData.AddOrderToCartAsync(order);
                        MessageHandler.LogDebug(string.Format("AddToCart result: {0}", addToCartResult.Status));
                        if (addToCartResult.Status == AddOrderToCartResultCode.AddOrderToCartSuccessful)
                        {
                            order.State = OrderState.InCart;
                            await portalManagerHub.CallEnableShowOrderAsync(true);
                            // The case file is copied to the path the streaming transfer uses for
                            // this file, and the order is pointed at the copy only if it exists
                            // afterwards. File.Copy without the overwrite flag throws when the
                            // target already exists, and that exception reaches the catch below.
                            var fileName = streamingFileTransferData.GetLocalFileName(order.DentalCaseFile);
                            System.IO.File.Copy(order.DentalCaseFile.LocalFileName, fileName);
                            if (System.IO.File.Exists(fileName))
                            {
                                order.DentalCaseFile.LocalFileName = fileName;
                            }
                        }
                    }

                    // This runs after both branches, whether or not adding to the cart succeeded.
                    await portalManagerHub.CallEnableShowOrderAsync(true);
                }
                catch (Exception exception)
                {
                    MessageHandler.HandleException(exception, true, PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.WS_CAPTION_ERROR, SiEStringResource.MO_TXT_ERROR_ADD_TO_CART, SiEStringResource.NI_ERROR_RESTART_CLIENT, true, true);
                }

                portalManagerHub.CallUpdateDockIcon(false, null, ResourceManager.Instance.GetResourceString(SiEStringResource.LB_WAITINDIGATOR_RESTORATIONDATASEND));

                // Setting the filter to Purchaser makes GoToStateOrderlistAsync choose the
                // purchaser list. The order is passed along so the list can show it.
                this.RuntimeData.UserRoleFilter = UserRole.Purchaser;
                await GoToStateOrderlistAsync(new List<Order> { order });
            }
            else
                await GoToStateCreateOrderDataAsync(order);
        }

        #region event handlers

        /// <summary>
        /// Logs in, loads the user's company and starts the message center. If the current order
        /// has no purchaser, it is filled from the company. Then analytics, the session culture,
        /// the translations and the last online state are set. Clients other than inConsoleWork
        /// create the order and go to restoration data; inConsoleWork goes to the order list. Any
        /// failure resets ActiveState to StartState without running a transition.
        /// </summary>
        protected virtual async Task onLoginAsync(object sender, EventArgs eventArgs)
        {
            loginViewModel.ShowWaitingIndicator();

            bool onlyLogin = false;

            var myStateEventArgs = eventArgs as StateEventArgs;
            if (myStateEventArgs != null)
            {
                // A boolean true parameter makes doUserLogin do only the login. A null parameter
                // or a non-StateEventArgs argument leaves onlyLogin false, and any other non-bool
                // parameter makes the cast throw.
                onlyLogin = ((myStateEventArgs.Parameter != null) && ((bool) myStateEventArgs.Parameter));
            }

            bool result = await doUserLogin(loginViewModel, onlyLogin);

            if (result)
            {
                ICompanyData companyData = Container.Resolve<ICompanyData>();
                GetCompanyResult getCompanyResult = new GetCompanyResult();

                try
                {
                    getCompanyResult = await companyData.GetCompanyAsync();
                }
                catch (Exception ex)
                {
                    MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.WS_CAPTION_ERROR, SiEStringResource.MO_TXT_ERROR_ACCOUNT_DATA, SiEStringResource.NI_ERROR_RESTART_CLIENT, true, true);
                }

                // The message center is started before the company result is checked, so it runs
                // even when loading the company failed.
                this.startMessageCenter(RuntimeData.User.Uid, RuntimeData.SessionId);

                if (getCompanyResult.Status == GetCompanyResultCode.GetCompanySuccessful)
                {
                    RuntimeData.Company = getCompanyResult.Company;

                    if ((RuntimeData.CurrentOrder != null) && (RuntimeData.CurrentOrder.Purchaser == null))
                    {
                        // A new Company is built field by field instead of assigning the fetched
                        // instance, so later changes to RuntimeData.Company do not reach the
                        // order's purchaser.
                        RuntimeData.CurrentOrder.Purchaser = new Company
                        {
                            Name = getCompanyResult.Company.Name,
                            PhoneNumber = getCompanyResult.Company.PhoneNumber,
                            LanguageCode = getCompanyResult.Company.LanguageCode,
                            BillingAddress = getCompanyResult.Company.BillingAddress,
                            ShippingAddress = getCompanyResult.Company.ShippingAddress,
                            ChatUserList = getCompanyResult.Company.ChatUserList
                        };
                        RuntimeData.CurrentOrder.Purchaser.Uid = getCompanyResult.Company.Uid;
                        RuntimeData.CurrentOrder.Purchaser.EmailAddress = getCompanyResult.Company.EmailAddress;
                        RuntimeData.CurrentOrder.Purchaser.FaxNumber = getCompanyResult.Company.FaxNumber;
                    }

                    if (RuntimeData.AnalyticsEnabled)
                    {
                        portalManagerHub.CallLogDebug("Starting Analytics session");
                        AnalyticsHelper.StartSession(RuntimeData.AnalyticsId, RuntimeData.AnalyticsWebsiteUrl, portalManagerHub, this.RuntimeData);
                    }

                    await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture);

                    await loadTranslationListsAsync(RuntimeData);

                    await setLastOnlineState();

                    if (RuntimeData.ClientType != PortalClientType.inConsoleWork)
                    {
                        try
                        {
                            // If creation fails, the error is shown but the flow still moves on to
                            // restoration data with the order as it stands.
                            await createOrderAsync(RuntimeData.CurrentOrder);
                        }
                        catch (Exception exception)
                        {
                            MessageHandler.HandleException(exception, true, PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.WS_CAPTION_ERROR, SiEStringResource.MO_TXT_ERROR_ADD_ORDER, SiEStringResource.NI_ERROR_RESTART_CLIENT, true, true);
                        }

                        await GoToStateCreateRestorationDataAsync(RuntimeData.CurrentOrder);
                    }
                    else
                    {
                        await GoToStateOrderlistAsync(null);
                    }
                }
                else
                {
                    MessageHandler.LogWarn("Failed to retrieve company");

                    // Assigning ActiveState directly skips every transition handler, so the login
                    // view stays in place for another attempt.
                    ActiveState = StartState;
                }

                // Set only after a successful login, whichever branch followed the company lookup.
                loginViewModel.InputFinished = true;
            }
            else
            {
                ActiveState = StartState;
            }

            loginViewModel.HideWaitingIndicator(true);
            loginViewModel.EnableControls(true);
        }

        /// <summary>
        /// Shows the purchaser order list. The view and view model are created on first use and
        /// reused afterwards. The first time, InCart orders are loaded. Later calls either refresh
        /// the list, highlight orders just submitted from the add-to-cart state, or reload InCart
        /// orders with createdOrder marked.
        /// </summary>
        protected override async Task onOrderListAsync(object sender, StateEventArgs eventArgs)
        {
            portalManagerHub.DeleteStepMenu();

            IInLabOrderListViewModel viewModel; 
            bool fullLoad = false;

            // The role filter is forced to Purchaser because GoToStateOrderlistAsync reads it to
            // pick between the two lists.
            this.RuntimeData.UserRoleFilter = UserRole.Purchaser;

            if (purchaserOrderListView == null)
            {
                viewModel = getViewModel<IInLabOrderListViewModel>();               
                viewModel.Initialize();
                purchaserOrderListView = getOrderListView();
                purchaserOrderListView.DataContext = viewModel;
                fullLoad = true; 
            }
            else
            {
                viewModel = (IInLabOrderListViewModel)purchaserOrderListView.DataContext;
                // Only a reused view model has its contractor flag reset; a new one keeps its
                // initial value.
                viewModel.IsContractorViewActive = false;
            }

            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(purchaserOrderListView);

            if (fullLoad)
            {
                // States are compared by name. Only arrival from order-data creation marks
                // createdOrder in the first load.
                if (eventArgs.LastState.ToString() == States.CreateOrderData.ToString())
                {
                    viewModel.CreatedOrder = createdOrder;
                }
                await viewModel.LoadOrdersAsync(new List<OrderState> { OrderState.InCart });
            }
            else
            {
                // A list parameter acts as a filter of orders to show, and null means a plain
                // refresh.
                var ordersFilter = eventArgs.Parameter as List<Order>;
                if(ordersFilter == null)
                {
                    await viewModel.UpdateOrderListAsync();
                }
                else if (eventArgs.LastState.ToString() == States.AddToCart.ToString())
                {
                    await viewModel.ShowSubmittedOrdersAsync(ordersFilter);
                }
                else
                {
                    viewModel.CreatedOrder = createdOrder;
                    await viewModel.LoadOrdersAsync(new List<OrderState> { OrderState.InCart });
                }
            }
            AnalyticsHelper.TrackView("OrderList");
        }

        /// <summary>
        /// Contractor counterpart of onOrderListAsync, with its own view and view model. The first
        /// load shows Ordered orders, and later visits only refresh the list. The role filter is
        /// set to Contractor so later list navigation comes back here.
        /// </summary>
        protected virtual async Task onContractorOrderListAsync(object sender, StateEventArgs eventArgs)
        {
            portalManagerHub.DeleteStepMenu();

            IInLabOrderListViewModel viewModel;
            bool fullLoad = false;

            this.RuntimeData.UserRoleFilter = UserRole.Contractor;

            if (contractorOrderListView == null)
            {
                viewModel = getViewModel<IInLabOrderListViewModel>();
                viewModel.Initialize();
                contractorOrderListView = getOrderListView();
                contractorOrderListView.DataContext = viewModel;
                fullLoad = true;
            }
            else
            {
                viewModel = (IInLabOrderListViewModel)contractorOrderListView.DataContext;
                viewModel.IsContractorViewActive = true;
            }

            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(contractorOrderListView);

            if (fullLoad)
            {
                await viewModel.LoadOrdersAsync(new List<OrderState> { OrderState.Ordered });
            }
            else
            {
                await viewModel.UpdateOrderListAsync();
            }
            AnalyticsHelper.TrackView("OrderList");
        }

        /// <summary>
        /// Shows an order's details. If the company downloads case files speculatively and the file
        /// is not already downloading, a background download starts. The view models are created
        /// once and their comments linked. When arriving from either list, both comment fields are
        /// filled from the order's first stored comment. Hiding the view later cancels its file
        /// downloads.
        /// </summary>
        protected override async Task onCheckOrder(object sender, StateEventArgs eventArgs)
        {
            var order = eventArgs.Parameter as Order;

            // Coming back from the 3D preview hides the model. The speculative download branch is
            // skipped in that case.
            if(ActiveState.ToString().Equals(CheckImpressionState.ToString()))
            {
                portalManagerHub.CallRequest3DModelVisibility(VisibilityMode.Hidden, string.Empty);
            }
            else if(this.RuntimeData.Company.DownloadCaseFileSpeculative && order != null  && order.DentalCaseFile.CurrentFileState != FileState.Downloading)
            {
                //download case file in background
                MessageHandler.LogDebug($"onRestorationData - DownloadCaseFileSpeculative enabled, start download for file {order.DentalCaseFile.Uid}");
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                // The task is kept on the file so openCaseFileAsync can await it instead of
                // starting a second download. It is not awaited here, so the view appears while
                // the download runs.
                order.DentalCaseFile.DownloadingTask = downloadCaseFileAsync(order, cancellationTokenSource);
            }

            ContentControl orderView = getOrderView();

            checkOrderViewModel = checkOrderViewModel ?? getViewModel<ICheckOrderViewModel>();
            acceptOrDeclineOrderViewModel = acceptOrDeclineOrderViewModel ?? getViewModel<IAcceptOrDeclineOrderViewModel>();
            // The two comments are kept in step; the one saved on leaving (UpdateOrderCommentAsync) is
            // the last one typed in either view.
            checkOrderViewModel.CommentChanged = newValue => acceptOrDeclineOrderViewModel.Comment = newValue;
            acceptOrDeclineOrderViewModel.CommentChanged = newValue => checkOrderViewModel.CommentOfReceiver = newValue;

            orderView.DataContext = checkOrderViewModel;
            checkOrderViewModel.ShowWaitingIndicator();
            await checkOrderViewModel.SetOrder(order);

            // Comments are copied from the order only when arriving from a list. Other arrivals
            // keep whatever text the view models already hold.
            if (eventArgs.LastState == OrderListState || eventArgs.LastState == ContractorOrderListState)
            {
                checkOrderViewModel.CommentOfReceiver = order?.OrderComments?.FirstOrDefault()?.Comment;
                acceptOrDeclineOrderViewModel.Comment = order?.OrderComments?.FirstOrDefault()?.Comment;
            }

            // CurrentOrder is updated after SetOrder and before the step menu is built, because
            // createRestorationStepMenu reads its state and archive flag.
            RuntimeData.CurrentOrder = order;
            createRestorationStepMenu(ActiveState, openedRemotely);

            // A new handler is attached to each new view instance. The handler fires only on a
            // change from visible to hidden, which cancels downloads started by the view model.
            orderView.IsVisibleChanged += delegate(object view, DependencyPropertyChangedEventArgs e)
            {
                if (e.OldValue != null && e.NewValue != null)
                {
                    var oldValue = (bool)e.OldValue;
                    var newValue = (bool)e.NewValue;
                    if (!newValue && oldValue)
                    {
                        //onCheckOrder view no longer visible
                        checkOrderViewModel.CancelFileDownloads();
                    }
                }
            };
            guiContainer.Children.Clear();
            guiContainer.Children.Add(orderView);
            AnalyticsHelper.TrackView("CheckOrder");
            checkOrderViewModel.HideWaitingIndicator(true);
        }

        /// <summary>
        /// Opens the 3D preview of the current case file after making sure it is downloaded. A
        /// completed download is handed to the host for display. Otherwise, unless the passed
        /// source was cancelled, the handler returns to the list, accept or check state recorded in
        /// returnToStateByCancel. A non-Order parameter does nothing.
        /// </summary>
        protected virtual async Task onCheckImpressionAsync(object sender, StateEventArgs eventArgs)
        {
            Order currentOrder = eventArgs.Parameter as Order;

            if (currentOrder != null)
            {
                await portalManagerHub.CallEnableShowOrderAsync(false);
                // A new source is created for this preview, so cancellation here is separate from
                // any speculative download's source.
                CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
                await openCaseFileAsync(currentOrder, ResourceManager.Instance.GetResourceString(SiEStringResource.NI_INITIALIZE_3D_INUMERO), ResourceManager.Instance.GetResourceString(SiEStringResource.LB_WAITINDIGATOR_RESTORATIONDATAPREVIEW), cancellationTokenSource);

                if (currentOrder.DentalCaseFile.CurrentFileState == FileState.DownloadCompleted)
                {
                    AnalyticsHelper.TrackView("CheckImpression");
                    portalManagerHub.CallRequest3DModelVisibility(VisibilityMode.Visible, currentOrder.DentalCaseFile.LocalFileName);
                }
                else
                {
                    // The state returned to depends on returnToStateByCancel, which the next-step
                    // action or the OpenDentalCaseFile request set before coming here. Any other
                    // stored state leaves the active state unchanged.
                    if (!cancellationTokenSource.IsCancellationRequested)
                    {
                        if (returnToStateByCancel.ToString().Equals(OrderListState.ToString()))
                        {
                            await GoToStateOrderlistAsync(null);
                        }
                        else if (returnToStateByCancel.ToString().Equals(AcceptOrderState.ToString()))
                        {
                            await GoToStateAcceptOrderAsync(RuntimeData.CurrentOrder);
                        }
                        else if (returnToStateByCancel.ToString().Equals(CheckOrderState.ToString()))
                        {
                            await GoToStateCheckOrderAsync(RuntimeData.CurrentOrder);
                        }
                        await portalManagerHub.CallEnableShowOrderAsync(true);                            
                    }
                }
            }
        }

        /// <summary>
        /// Shows the accept-or-decline view with the shared view model. It replaces CurrentOrder
        /// only when an Order parameter is given; otherwise the current order is kept. The view
        /// model receives the order after the view is placed.
        /// </summary>
        protected virtual void onAcceptOrder(object sender, StateEventArgs eventArgs)
        {
            ContentControl acceptOrderView = getAcceptOrderView();

            acceptOrderView.DataContext = acceptOrDeclineOrderViewModel;

            Order order;
            if ((order = eventArgs.Parameter as Order) != null)
                RuntimeData.CurrentOrder = order;

            createRestorationStepMenu(ActiveState, openedRemotely);
            guiContainer.Children.Clear();
            guiContainer.Children.Add(acceptOrderView);
            acceptOrDeclineOrderViewModel.SetOrder(RuntimeData.CurrentOrder);
            AnalyticsHelper.TrackView("AcceptOrDeclineOrder");
        }

        /// <summary>
        /// Shows the order-model purchase view with a fresh view model. The North America market
        /// flag is set before SetOrder, and the current order is replaced only if an Order is
        /// passed.
        /// </summary>
        protected virtual void onOrderModel(object sender, StateEventArgs eventArgs)
        {
            portalManagerHub.DeleteStepMenu();

            purchaseOrderModelViewModel = getViewModel<IPurchaseOrderModelViewModel>();
            purchaseOrderModelViewModel.IsMarketUsaCanada = RuntimeData.UserHasNorthAmericaMarket;

            Order order = eventArgs.Parameter as Order;
            if (order != null)
            {
                RuntimeData.CurrentOrder = order;
            }

            purchaseOrderModelViewModel.SetOrder(RuntimeData.CurrentOrder);

            var view = getOrderModelView();
            if (view != null)
            {
                view.DataContext = purchaseOrderModelViewModel;
                guiContainer.Children.Clear();
                guiContainer.Children.Add(view);
            }
        }
        #endregion

        /// <summary>
        /// Clears the step menu and the client panel, re-enables the host's show-order function,
        /// and asks the host to close the portal with disconnect set.
        /// </summary>
        protected override async Task onExitAsync(object sender, StateEventArgs eventArgs)
        {
            portalManagerHub.DeleteStepMenu();
            RuntimeData.GuiControlClient.Children.Clear();
            await portalManagerHub.CallEnableShowOrderAsync(true);
            await portalManagerHub.CallClosePortalAsync(true);
        }

        /// <summary>
        /// Downloads the order's case file and asks the host to open it, labelled with the
        /// invariant-culture order number. When the download does not complete, the purchaser or
        /// contractor list is shown instead.
        /// </summary>
        protected virtual async Task onOpenDentalCaseFileAsync(object sender, StateEventArgs eventArgs)
        {
            var order = eventArgs.Parameter as Order;

            if (order != null)
            {
                this.RuntimeData.CurrentOrder = order;
                await openCaseFileAsync(order, ResourceManager.Instance.GetResourceString(SiEStringResource.NI_INITIALIZE_3D_INUMERO), ResourceManager.Instance.GetResourceString(SiEStringResource.LB_WAITINDIGATOR_RESTORATIONDATAPREVIEW), new CancellationTokenSource());

                if (order.DentalCaseFile.CurrentFileState == FileState.DownloadCompleted)
                {
                    AnalyticsHelper.TrackView("OpenDentalCaseFile");
                    portalManagerHub.CallOpenCaseFile(order.DentalCaseFile.LocalFileName, order.OrderNumber.ToString(CultureInfo.InvariantCulture));                   
                }
                else
                {
                    await GoToStateOrderlistAsync(null);
                }
            }
        }

        /// <summary>
        /// Downloads an order's case file into RuntimeData.RestorationDownloadPath. First the
        /// server prepares the download and returns size, checksum, id and name, and then the
        /// streaming service fetches the bytes. The previous download is cancelled first. Errors
        /// are reported, not thrown, apart from a missing path. The passed source is removed from
        /// tracking when done.
        /// </summary>
        protected virtual async Task downloadCaseFileAsync(Order order, CancellationTokenSource cancellationTokenSource)
        {
            // Cancelling before the path check means the older download is stopped even when this
            // call then throws.
            lastCaseFileDownloadCancellationTokenSource?.Cancel();

            if (string.IsNullOrWhiteSpace(RuntimeData.RestorationDownloadPath))
            {
                throw new ArgumentException(@"destination path must be set");
            }

            if (!Directory.Exists(RuntimeData.RestorationDownloadPath))
            {
                // The folder is created on demand so the streaming service can write into it.
                Directory.CreateDirectory(RuntimeData.RestorationDownloadPath);
            }

            IFileTransferData cerecConnectFileTransferData = Container.Resolve<IFileTransferData>();

            this.streamingFileTransferData = Container.Resolve<IStreamingFileTransferData>();
            // The local name comes from the streaming service, and the CurrentFileState is set to
            // PENDING. openCaseFileAsync and RequestToDestroyAsync treat PENDING like Downloading.
            order.DentalCaseFile.LocalFileName = streamingFileTransferData.GetLocalFileName(order.DentalCaseFile);
            order.DentalCaseFile.CancellationTokenSource = cancellationTokenSource;
            order.DentalCaseFile.CurrentFileState = FileState.PENDING;
            // The source is registered before any awaited call, so a forced close during
            // preparation can already cancel it.
            downloadCaseFileCancellationTokenSources.Add(cancellationTokenSource);
            lastCaseFileDownloadCancellationTokenSource = cancellationTokenSource;

            PrepareDownloadResult prepareDownloadResult = new PrepareDownloadResult();
            try
            {
                prepareDownloadResult = await cerecConnectFileTransferData.PrepareDownloadAsync(order.DentalCaseFile, cancellationTokenSource.Token);
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.WS_CAPTION_ERROR, SiEStringResource.MO_TXT_ERROR_DOWNLOAD_CASEFILE, SiEStringResource.NI_ERROR_RESTART_CLIENT, true, true);
            }

            // A cancellation during preparation stops the flow here even when preparation itself
            // succeeded.
            if (prepareDownloadResult.Status == PrepareDownloadResultCode.PrepareDownloadSuccessful && !cancellationTokenSource.IsCancellationRequested)
            {
                order.DentalCaseFile.FileSize = prepareDownloadResult.FileSize;
                order.DentalCaseFile.Checksum = prepareDownloadResult.Checksum;
                order.DentalCaseFile.Uid = prepareDownloadResult.FileId;
                order.DentalCaseFile.FileName = prepareDownloadResult.FileName;
                // The resume point and start time are captured right before the streaming call, so
                // the progress handler measures only this session.
                caseFileAlreadyDownloadedBytes = streamingFileTransferData.GetDownloadedBytes(order.DentalCaseFile);
                caseFileDownloadStart = DateTime.Now;
                try
                {
                    await streamingFileTransferData.DownloadFileAsync(order.DentalCaseFile);
                }
                catch (Exception exception)
                {
                    MessageHandler.HandleException(exception, true, PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.WS_CAPTION_ERROR, SiEStringResource.MO_TXT_ERROR_DOWNLOAD_CASE_FILE, SiEStringResource.NI_ERROR_RESTART_CLIENT, true, true);
                }
            }
            // The source is removed only if it is still listed, and the last-source field is
            // cleared only if no newer download has replaced it.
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
        /// Shows a download step menu (back, progress text, cancel or close), clears the client
        /// panel and waits for the case file. An existing PENDING or Downloading task is awaited
        /// instead of starting another download. Afterwards, unless the passed source was
        /// cancelled, the cancel entry is disabled and the final text is shown.
        /// </summary>
        protected virtual async Task openCaseFileAsync(Order order, string initialProgressText, string finalProgressText, CancellationTokenSource cancellationTokenSource)
        {
            portalManagerHub.DeleteStepMenu();
            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.FUNCTION_PREVIOUS, String.Empty, ResourceManager.GetResourceImageBrush(SiEImageBrushResource.br_com_btnmnu_backVisionPortal), "0", true, false, false, false, false, "");
            portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.FUNCTION_INFO, initialProgressText, null, "1", true, false, false, false, false, "");
            portalManagerHub.AddStepmenuItem(this.openedRemotely ? SiEPortalStepMenuItemFunction.FUNCTION_CLOSE : SiEPortalStepMenuItemFunction.FUNCTION_CANCEL,
                ResourceManager.Instance.GetResourceString(SiEStringResource.MO_TXT_CANCEL), ResourceManager.GetResourceImageBrush(SiEImageBrushResource.br_com_btnmnu_cancelPortal), "2", true, false, false, false, true, "");
            portalManagerHub.CallUpdateDockIcon(true, 10.0 ,ResourceManager.Instance.GetResourceString(SiEStringResource.NI_INITIALIZE_3D_INUMERO));

            guiContainerClient.Children.Clear();

            // The progress handler is attached only for the wait below and detached after it, so
            // progress events from other downloads of the same file do not update this menu later.
            order.DentalCaseFile.PropertyChanged += handleCaseFilePropertyChanged;

            if ((order.DentalCaseFile.CurrentFileState == FileState.Downloading || order.DentalCaseFile.CurrentFileState == FileState.PENDING)
                && order.DentalCaseFile.DownloadingTask != null)
            {
                await order.DentalCaseFile.DownloadingTask; //should not be started more than one time
            }
            else
            {
                await downloadCaseFileAsync(order, cancellationTokenSource);
            }

            order.DentalCaseFile.PropertyChanged -= handleCaseFilePropertyChanged;

            // Only the source passed by the caller is checked here. When an existing task was
            // awaited, that source is not the one the task runs with.
            if (!cancellationTokenSource.IsCancellationRequested)
            {
                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.FUNCTION_CANCEL, false, false, true, false, false, false, false);
                portalManagerHub.CallUpdateDockIcon(true, 100.0, ResourceManager.Instance.GetResourceString(SiEStringResource.LB_WAITINDIGATOR_RESTORATIONDATAPREVIEW));

                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.FUNCTION_INFO, true, false, true, false, false, false, false, null, finalProgressText);
            }
        }

        #region template pattern

        /// <summary>
        /// Removes the company-update handler before the base close logic runs. The handler would
        /// otherwise stay attached to a message center that outlives this session.
        /// </summary>
        protected override Task prepareClosingAsync()
        {
            if (messageCenter != null)
            {
                messageCenter.CompanyAccountUpdated -= OnCompanyAccountUpdated;
            }
            return base.prepareClosingAsync();
        }

        /// <summary>
        /// Accepts the login only if the role flags include Contractor; a user with Purchaser alone
        /// is rejected.
        /// </summary>
        protected override bool checkLoggedInUserRole(UserRole userRole)
        {
            return userRole.HasFlag(UserRole.Contractor);
        }

        /// <summary>
        /// Loads the company and then sets culture, translations and analytics. If the host passed
        /// an order that is InCart, Canceled, Ordered or Processed, it is opened in check-order as
        /// a remote open. Any other order, or no order, shows the list. A failed company load
        /// re-enables the login controls and returns to the start state.
        /// </summary>
        protected override async Task goToFirstStateAfterLoginAsync()
        {
            ICompanyData companyData = Container.Resolve<ICompanyData>();
            GetCompanyResult result = new GetCompanyResult();
            try
            {
                result = await companyData.GetCompanyAsync();
            }
            catch (Exception ex)
            {
                MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.WS_CAPTION_ERROR, SiEStringResource.MO_TXT_ERROR_ACCOUNT_DATA, SiEStringResource.NI_ERROR_RESTART_CLIENT, true, true);
            }

            if (result.Status == GetCompanyResultCode.GetCompanySuccessful)
            {
                // Culture and translations are set before RuntimeData.Company is assigned. That is
                // the reverse of the order used in onLoginAsync.
                await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture);

                await loadTranslationListsAsync(RuntimeData);

                RuntimeData.Company = result.Company;

                if (RuntimeData.AnalyticsEnabled)
                {
                    AnalyticsHelper.StartSession(RuntimeData.AnalyticsId, RuntimeData.AnalyticsWebsiteUrl, portalManagerHub, this.RuntimeData);
                }

                if (RuntimeData.CurrentOrder != null)
                {
                    switch (RuntimeData.CurrentOrder.State)
                    {
                        case OrderState.InCart:
                        case OrderState.Canceled:
                        case OrderState.Ordered:
                        case OrderState.Processed:

                            //open order 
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
                //error
                if (loginViewModel != null)
                {
                    loginViewModel.EnableControls(true);
                }
                await GoToStateStartAsync(null);
            }
        }

        /// <summary>
        /// Lets StartAsync reach the base StartAsync through a virtual hook, so a subclass can
        /// change the inModelProcess start path.
        /// </summary>
        protected virtual Task<bool> baseStartAsync(LoginData loginData, Order order, object additionalInformation)
        {
            return base.StartAsync(loginData, order, additionalInformation);
        }

        /// <summary>
        /// After the base refresh, compares the stored culture with the incoming one. If they
        /// differ, both order lists are refreshed on the UI thread. Lists never created have no
        /// view model and are skipped.
        /// </summary>
        public override async Task RefreshEnvironmentDataAsync(LanreLixPortalEnvironmentData environmentData, IRuntimeData runtimeData)
        {
            await base.RefreshEnvironmentDataAsync(environmentData, runtimeData);
            if (runtimeData.EnvironmentData.Culture != environmentData.m_sCulture)
            {
                // Dispatcher.Invoke with an async lambda returns the lambda's Task, so awaiting it
                // waits until both lists have refreshed.
                await Application.Current.Dispatcher.Invoke(async () =>
                {
                    IInLabOrderListViewModel purchaserViewModel = (IInLabOrderListViewModel)purchaserOrderListView?.DataContext;
                    if (purchaserViewModel != null)
                    {
                        await purchaserViewModel.RefreshUIAsync();
                    }
                    IInLabOrderListViewModel contractorViewModel = (IInLabOrderListViewModel)contractorOrderListView?.DataContext;
                    if (contractorViewModel != null)
                    {
                        await contractorViewModel.RefreshUIAsync();
                    }
                });
            }
        }

        /// <summary>
        /// On the first call, builds the transition table, reads the case status from the host and
        /// takes the restoration folder from the startup information. inModelProcess clients then
        /// start through the base path. Other clients log in on the first call. On later calls they
        /// either open the passed order when the portal was in the background, or return to or
        /// refresh a list.
        /// </summary>
        public override async Task<bool> StartAsync(LoginData loginData, Order order, object additionalInformation)
        {
            bool success = false;

            if (!started)
            {
                overrideCursor(true);
                portalManagerHub.ShowWaitingIndicator(ResourceManager.Instance.GetResourceString(SiEStringResource.LB_WAITINDIGATOR_WAITFORCREATION));

                // BuildTransitionsTable returns the initialized state, which becomes the active
                // state before any transition runs.
                ActiveState = BuildTransitionsTable();

                this.caseStatus = portalManagerHub.CallRequestCurrentCaseStatus();

                var customInfo = additionalInformation as InLabStartupInformation;
                if (!string.IsNullOrEmpty(customInfo?.DownloadFolderRestoration))
                {
                    // Only the folder part of the given path is kept, so a file path becomes the
                    // directory holding that file.
                    RuntimeData.RestorationDownloadPath = new FileInfo(customInfo.DownloadFolderRestoration).DirectoryName;
                }
            }

            if (this.RuntimeData.ClientType == PortalClientType.inModelProcess)
            {
                success = await baseStartAsync(loginData, order, additionalInformation);
            }
            else
            {
                if (!started)
                {
                    overrideCursor(false);
                    portalManagerHub.HideWaitingIndicator();
                    if (order != null)
                    {
                        RuntimeData.CurrentOrder = order;
                    }

                    started = true;

                    await GoToStateStartAsync(loginData);
                    success = true;
                }
                else
                {
                    // If the panel was emptied while hidden, the contractor list is put back so
                    // the portal does not show an empty area.
                    if (guiContainerClient != null && guiContainerClient.Children.Count == 0 && contractorOrderListView != null) //no other control on
                    {
                        guiContainerClient.Children.Add(contractorOrderListView);
                    }

                    if (order != null && isPortalInBackground)
                    {
                        //start portal to add a new order when we are in background
                        ActiveState = StartState;
                        openedRemotely = true;
                        await GoToStateCheckOrderAsync(order);
                        success = true;
                    }
                    else if (ActiveState != CheckOrderState)
                    {
                        //previous portal start interrupted!
                        if (ActiveState != OrderListState && ActiveState != CheckImpressionState)
                        {
                            await GoToStateOrderlistAsync(null);
                        }
                        else
                        {
                            // The purchaser list's view model is used if its view is in the panel;
                            // otherwise the contractor list's view model is used.
                            var viewModel = (IInLabOrderListViewModel)((guiContainerClient?.Children?.Contains(purchaserOrderListView) == true) ? purchaserOrderListView : contractorOrderListView)?.DataContext;
                            if (viewModel != null)
                            {
                                await viewModel.UpdateOrderListAsync();
                            }
                        }
                        openedRemotely = false;
                    }
                }

                // Reset on every non-inModelProcess call, first or later, after the branch above
                // has read it.
                this.isPortalInBackground = false;
            }

            return success;
        }

        /// <summary>
        /// Tells the host whether the portal may close. A forced close cancels every tracked
        /// download and the current order's additional-file transfers, then closes. A normal close
        /// reports an uncreated order, a case-file upload, or a case-file download as blockers. A
        /// speculative download is cancelled instead of blocking, unless the 3D preview state is
        /// active.
        /// </summary>
        public override async Task<RequestToDestroyResponse> RequestToDestroyAsync(bool closeForced, bool disconnectFromServer)
        {
            RequestToDestroyResponse response;

            if (closeForced)
            {
                if (this.downloadCaseFileCancellationTokenSources.Any())
                {
                    foreach (var ct in this.downloadCaseFileCancellationTokenSources)
                    {
                        ct.Cancel();
                    }
                }
                if(RuntimeData.CurrentOrder!= null)
                {
                    foreach(var file in RuntimeData.CurrentOrder.AdditionalFiles)
                    {
                        // Every additional file is expected to carry a cancellation source here;
                        // the loop calls Cancel on each one.
                        file.CancellationTokenSource.Cancel();
                    }
                }
                await portalManagerHub.CallEnableShowOrderAsync(true);
                await portalManagerHub.CallClosePortalAsync(disconnectFromServer);
                response = RequestToDestroyResponse.UploadFilesEmpty;
            }
            else
            {
                if (RuntimeData.CurrentOrder != null)
                {
                    var caseFileState = RuntimeData.CurrentOrder.DentalCaseFile.CurrentFileState;
                    if (RuntimeData.CurrentOrder.State == OrderState.None)
                    {
                        response = RequestToDestroyResponse.OrderNotCreated;
                    }
                    else if (caseFileState == FileState.Uploading)
                    {
                        response = RequestToDestroyResponse.UploadOfCaseFile;
                    }
                    else if (caseFileState == FileState.Downloading || caseFileState == FileState.PENDING)
                    {
                        response = RequestToDestroyResponse.DownloadOfCaseFile;
                        if (RuntimeData.User.Company.DownloadCaseFileSpeculative && ActiveState != CheckImpressionState)
                        {
                            if (this.downloadCaseFileCancellationTokenSources.Any())
                            {
                                foreach (var ct in this.downloadCaseFileCancellationTokenSources)
                                {
                                    ct.Cancel();
                                }
                            }
                            response = RequestToDestroyResponse.SessionEnds;
                        }
                    }
                    else
                    {
                        response = RequestToDestroyResponse.SessionEnds;
                    }

                    // Only a response of SessionEnds looks at additional files. Any of them in
                    // Downloading turns it into UploadOfFile, and a later file in another state
                    // does not turn it back.
                    if (response == RequestToDestroyResponse.SessionEnds)
                    {
                        foreach (File additionalFile in RuntimeData.CurrentOrder.AdditionalFiles)
                        {
                            switch (additionalFile.CurrentFileState)
                            {
                                case FileState.Downloading:
                                    response = RequestToDestroyResponse.UploadOfFile;
                                    break;
                                default:
                                    if (response == RequestToDestroyResponse.None)
                                    {
                                        response = RequestToDestroyResponse.SessionEnds;
                                    }
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    response = RequestToDestroyResponse.SessionEnds;
                }
            }
            return response;
        }

        /// <summary>
        /// Creates the order on the server only when its Uid is still empty, so an existing order
        /// passes through unchanged. On success it stores the new Uid and number, creates the
        /// restorations and starts the case-file upload if a local file was chosen. An unsuccessful
        /// status throws after logging.
        /// </summary>
        protected override async Task createOrderAsync(Order order, CancellationToken ct = default(CancellationToken))
        {
            if (order.Uid.Equals(Guid.Empty))
            {
                CreateOrderResult createOrderResult = new CreateOrderResult();
                try
                {
                    createOrderResult = await Container.Resolve<IOrderData>().CreateOrderAsync();
                }
                catch (Exception exception)
                {
                    MessageHandler.HandleException(exception, true, PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.WS_CAPTION_ERROR, SiEStringResource.MO_TXT_ERROR_ADD_ORDER, SiEStringResource.NI_ERROR_RESTART_CLIENT, true, true);
                }

                if (createOrderResult.Status == CreateOrderResultCode.CreateOrderSuccessful)
                {
                    MessageHandler.LogDebug($"CreateOrderAsync() - received order uid and order number, uid: {createOrderResult.OrderId}, number: {createOrderResult.OrderNumber}");

                    order.Uid = createOrderResult.OrderId;
                    order.OrderNumber = createOrderResult.OrderNumber;

                    try
                    {
                        await createRestorationsAsync(order);
                    }
                    catch (Exception exception)
                    {
                        MessageHandler.HandleException(exception, true, PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.WS_CAPTION_ERROR, SiEStringResource.MO_TXT_ERROR_CREATE_RESTORATION_COMPLETE, SiEStringResource.NI_ERROR_RESTART_CLIENT, true, true);
                    }

                    // The lock serializes this upload start with other code that takes
                    // uploadLockObject. The check reads the passed order's file, but the upload is
                    // started for RuntimeData.CurrentOrder.
                    lock (uploadLockObject)
                    {
                        if (!String.IsNullOrWhiteSpace(order.DentalCaseFile.LocalFileName))
                        {
                            MessageHandler.LogDebug($"createOrderAsync - uploading dental case file for order {RuntimeData.CurrentOrder.Uid}");
                            uploadDentalCaseFile(RuntimeData.CurrentOrder);
                        }
                    }

                }
                else
                {
                    MessageHandler.LogWarn($"CreateOrderFailed, status: {createOrderResult.Status}");
                    throw new Exception(string.Format("Create order failed, status: {0}", createOrderResult.Status));
                }
            }
        }

        /// <summary>
        /// Asks the server for a redirected order, loads it and stores it in createdOrder with its
        /// upload shown as waiting. For an order with an original, it also looks up the original
        /// order's purchaser name. Failure throws after logging, and callers then see no change to
        /// createdOrder.
        /// </summary>
        protected virtual async Task createRedirectedOrderAsync(Order order)
        {
            CreateRedirectedOrderResult createOrderResult = new CreateRedirectedOrderResult();
            try
            {
                createOrderResult = await portalClientData.CreateRedirectedOrderAsync(order.Uid, true);
            }
            catch (Exception exception)
            {
                MessageHandler.HandleException(exception, true, PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.WS_CAPTION_ERROR, SiEStringResource.MO_TXT_ERROR_ADD_ORDER, SiEStringResource.NI_ERROR_RESTART_CLIENT, true, true);
            }

            if (createOrderResult.Status == CreateFollowUpOrderResultCode.CreateOrderSuccessful)
            {
                MessageHandler.LogDebug($"CreateRedirectedOrderAsync() - received order uid and order number, uid: {createOrderResult.RedirectedOrderId}, number: {createOrderResult.OrderNumber}");

                createdOrder = await getOrderAsync(createOrderResult.RedirectedOrderId);
                // The upload state and pending text are set locally only. They let the list show
                // the new order as waiting for its file.
                createdOrder.OrderUploadInfo.UploadState = FileState.WAITING;
                createdOrder.OrderUploadInfo.UploadProgressStateString = ResourceManager.Instance.GetResourceString(SiEStringResource.LB_NAV_PENDING);

                if (createdOrder.OriginalOrderUid != null)
                {
                    createdOrder.OriginalPurchaser = (await getOrderAsync(createdOrder.OriginalOrderUid.Value)).Purchaser.Name;
                }
            }
            else
            {
                MessageHandler.LogWarn($"CreateRedirectedOrderFailed, status: {createOrderResult.Status}");
                throw new Exception(string.Format("Create redirected order failed, status: {0}", createOrderResult.Status));
            }
        }

        /// <summary>
        /// Adds each restoration of the order to the server one at a time. A restoration gets its
        /// server Uid only on success. Failures are reported and the loop continues with the next
        /// restoration.
        /// </summary>
        private async Task createRestorationsAsync(Order order)
        {
            IOrderData cerecConnectOrderData = Container.Resolve<IOrderData>();

            foreach (Restoration restoration in order.Restorations)
            {
                AddRestorationResult addRestorationResult = new AddRestorationResult();
                try
                {
                    // The material, class, manufacturer and both shades come from the restoration.
                    // The last argument is always the literal "{}".
                    addRestorationResult = await cerecConnectOrderData.AddRestorationAsync(order.Uid, restoration.RestorationElements.ToArray(),
                    restoration.Type, restoration.Material.Name, restoration.MaterialClass.Name, restoration.Material.Company, restoration.FinalShade.Guide, restoration.FinalShade.Color,
                    restoration.StumpShade.Guide, restoration.StumpShade.Color, "{}");
                }
                catch (Exception exception)
                {
                    MessageHandler.HandleException(exception, true, PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.WS_CAPTION_ERROR, SiEStringResource.MO_TXT_ERROR_CREATE_RESTORATION_COMPLETE, SiEStringResource.NI_ERROR_RESTART_CLIENT, true, true);
                }

                if (addRestorationResult.Status == AddRestorationResultCode.AddRestorationSuccessful)
                {
                    restoration.Uid = addRestorationResult.RestorationId;
                }
            }
        }

        /// <summary>
        /// Carries out a step-menu click for the active state. Close and hide first save the
        /// receiver comment and clear the accept comment. Back saves order-data edits before
        /// showing the list. Next step records the return state and opens the preview. Cancel stops
        /// the case-file download and returns. Open/edit reloads the appropriate screen. Any other
        /// function goes to the base class, and a failure there is rethrown as
        /// ArgumentOutOfRangeException.
        /// </summary>
        public override async Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
        {           
            switch (itemFunction)
            {
                case SiEPortalStepMenuItemFunction.FUNCTION_CLOSE:

                    await UpdateOrderCommentAsync(checkOrderViewModel.CommentOfReceiver);
                    acceptOrDeclineOrderViewModel.Comment = string.Empty;
                    portalManagerHub.DeleteStepMenu();
                    // Marking the portal as in the background makes the next StartAsync or
                    // OpenOrderAsync treat an order from the host as a remote open.
                    isPortalInBackground = true;
                    await portalManagerHub.CallEnableShowOrderAsync(true);             
                    await portalManagerHub.CallRequestPortalVisibilityAsync(VisibilityMode.Hidden);
                    // ActiveState is reset directly, without a handler, so the next start or open
                    // begins from the start state's transitions.
                    ActiveState = StartState;
                    break;

                case SiEPortalStepMenuItemFunction.FUNCTION_HIDE:

                    await UpdateOrderCommentAsync(checkOrderViewModel.CommentOfReceiver);
                    if (ActiveState.ToString().Equals(CheckImpressionState.ToString()))
                    {
                        portalManagerHub.CallRequest3DModelVisibility(VisibilityMode.Hidden, string.Empty);
                    }

                    acceptOrDeclineOrderViewModel.Comment = string.Empty;
                    await GoToStateOrderlistAsync(null);
                    break;

                case SiEPortalStepMenuItemFunction.FUNCTION_BACK:

                    if (ActiveState == EditOrderDataState)
                    {
                        editRestaurationDataEnableStepmenu(false);
                        orderDataViewModel.ShowWaitingIndicator();
                        // The order-data view model decides whether unsaved edits are saved or
                        // discarded. The flag it returns tells whether the local copy already
                        // reflects the change.
                        var localCopyDataHasChanged = await orderDataViewModel.HandlePossibleChangesOnExitAsync();
                        if (orderDataViewModel.HasPendingChanges)
                        {
                            //update local reference to the olderVersion, if the data was saved on close 
                            if (!localCopyDataHasChanged)
                            {
                                // When the local copy is not current, the newest server version
                                // replaces it. If that order is the purchaser list's created
                                // order, the list's reference is updated as well.
                                var recentlyChangedOrder = await orderDataViewModel.SetCurrentOrderToNewestVersion();
                                var purchaserVM = (IInLabOrderListViewModel)purchaserOrderListView.DataContext;
                                if (recentlyChangedOrder.Uid == purchaserVM?.CreatedOrder?.Uid)
                                {
                                    purchaserVM.CreatedOrder = recentlyChangedOrder;
                                }
                            }

                            await orderDataViewModel.InitializePropertiesAsync(); //since the underlying order is changed, the viewmodel should reoload the changes
                        }
                        orderDataViewModel.HideWaitingIndicator(false);
                    }
                    await portalManagerHub.CallEnableShowOrderAsync(true);
                    await  GoToStateOrderlistAsync(null);
                    break;

                case SiEPortalStepMenuItemFunction.FUNCTION_NEXT_STEP:

                    // The state is recorded before the transition, so a later cancel or failed
                    // download comes back to the list, accept or check screen that was active.
                    returnToStateByCancel = ActiveState;
                    await GoToStateCheckImpressionAsync(RuntimeData.CurrentOrder);
                    break;

                case SiEPortalStepMenuItemFunction.FUNCTION_ACCEPT:

                    if (ActiveState.ToString().Equals(CheckImpressionState.ToString()))
                    {
                        portalManagerHub.CallRequest3DModelVisibility(VisibilityMode.Hidden, string.Empty);
                    }

                    await GoToStateAcceptOrderAsync(RuntimeData.CurrentOrder);
                    break;
                
                case SiEPortalStepMenuItemFunction.FUNCTION_CANCEL: 
                    // Cancels through the source stored on the case file, which is the source of
                    // the download currently attached to that file, speculative or on-demand.
                    RuntimeData.CurrentOrder.DentalCaseFile.CancellationTokenSource.Cancel();
                    if (RuntimeData.CurrentOrder.DentalCaseFile.CurrentFileState == FileState.DownloadCompleted)
                    {                        
                        portalManagerHub.CallRequest3DModelVisibility(VisibilityMode.Hidden, null);
                    }
                    
                    if (returnToStateByCancel.ToString().Equals(OrderListState.ToString()))
                    {
                        await GoToStateOrderlistAsync(null);
                    }
                    else if (returnToStateByCancel.ToString().Equals(AcceptOrderState.ToString()))
                    {
                        await GoToStateAcceptOrderAsync(RuntimeData.CurrentOrder);
                    }
                    else if (returnToStateByCancel.ToString().Equals(CheckOrderState.ToString()))
                    {
                        await GoToStateCheckOrderAsync(RuntimeData.CurrentOrder);
                    }
                    await portalManagerHub.CallEnableShowOrderAsync(true);
                    break;

                case SiEPortalStepMenuItemFunction.FUNCTION_OPEN_EDIT:
                    // The wait cursor is set before branching and restored after, so each branch
                    // runs while the cursor is busy.
                    overrideCursor(true);
                    if (ActiveState.ToString().Equals(EditOrderDataState.ToString()))
                    {
                        orderDataViewModel.ShowWaitingIndicator();
                        // Edits are handled before re-entering the same state, so the reloaded
                        // screen shows the saved or discarded result.
                        await orderDataViewModel.HandlePossibleChangesOnExitAsync();
                        await GoToStateEditRestorationDataAsync(RuntimeData.CurrentOrder);
                        orderDataViewModel.HideWaitingIndicator(false);
                    }
                    else if (ActiveState.ToString().Equals(CreateOrderDataState.ToString()))
                    {
                        await GoToStateCreateRestorationDataAsync(RuntimeData.CurrentOrder);
                    }
                    else if (ActiveState.ToString().Equals(CheckImpressionState.ToString()))
                    {
                        portalManagerHub.CallRequest3DModelVisibility(VisibilityMode.Hidden, string.Empty);
                        await GoToStateCheckOrderAsync(RuntimeData.CurrentOrder);
                    }
                    else if (!ActiveState.ToString().Equals(EditRestorationDataState.ToString()) && !ActiveState.ToString().Equals(CreateRestorationDataState.ToString()))
                        await GoToStateCheckOrderAsync(RuntimeData.CurrentOrder);
                    overrideCursor(false);
                    break;

                default:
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
        /// Returns a new restoration-data view on every call. onCreateRestorationData replaces it
        /// as long as the result is not null.
        /// </summary>
        protected override ContentControl getRestorationDataView()
        {
            return new InLabRestorationDataView();
        }

        /// <summary>
        /// Shows the restoration-data screen for the order in the parameter, which also becomes
        /// CurrentOrder, including null. If the order's contractor is the user's own company, a
        /// redirected order is created first and used instead. The step menu is built fresh unless
        /// arriving from order-data creation, in which case only two entries are updated. Finally
        /// the host's show-order function is disabled.
        /// </summary>
        protected override async Task onCreateRestorationData(object sender, StateEventArgs eventArgs)
        {
            var createRestorationDataViewModel = getViewModel<IRestorationDataViewModel>();
            RuntimeData.CurrentOrder = eventArgs.Parameter as Order;
            if (RuntimeData.CurrentOrder != null)
            {
                //if current order has contractor and user is the contractor, redirect this contractor's order to himself
                if (RuntimeData.CurrentOrder.Contractor?.Uid == RuntimeData.User.Company.Uid)
                {
                   await createRedirectedOrderAsync(RuntimeData.CurrentOrder);
                   // createRedirectedOrderAsync stored the new order in createdOrder, so from here
                   // on the screen works on the redirected order, not the one passed in.
                   RuntimeData.CurrentOrder = createdOrder;
                }
                createRestorationDataViewModel.SetOrder(RuntimeData.CurrentOrder);
            }
            else
            {
                createRestorationDataViewModel.SetOrder(eventArgs.Parameter as Order);
            }

            ContentControl createRestorationDataView = getRestorationDataView();
            if (createRestorationDataView != null)
            {
                createRestorationDataView.DataContext = createRestorationDataViewModel;
                guiContainerClient.Children.Clear();
                guiContainerClient.Children.Add(createRestorationDataView);
            }

            if (eventArgs.LastState != CreateOrderDataState)
            {
                portalManagerHub.DeleteStepMenu();
                // inModelProcess clients get a back-to-application entry instead of the plain back
                // entry.
                portalManagerHub.AddStepmenuItem((RuntimeData.ClientType == PortalClientType.inModelProcess) ? SiEPortalStepMenuItemFunction.FUNCTION_BACK_TO_APPLICATION : SiEPortalStepMenuItemFunction.FUNCTION_BACK,
                    ResourceManager.Instance.GetResourceString(SiEStringResource.MO_BT_HIDE), ResourceManager.GetResourceImageBrush(SiEImageBrushResource.br_com_btnmnu_hiddenVisionPortal), "0", true, false, false, false, true, "");
                portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.FUNCTION_OPEN_EDIT,
                    ResourceManager.Instance.GetResourceString(SiEStringResource.MO_BT_EDIT), ResourceManager.GetResourceImageBrush(SiEImageBrushResource.br_com_btnmnu_edit), "0", true, true, true, true, true, "");

                portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.FUNCTION_NEXT,
                    ResourceManager.Instance.GetResourceString(SiEStringResource.MO_BT_ADD_TO_CART), ResourceManager.GetResourceImageBrush(SiEImageBrushResource.br_com_btnmnu_cart), "0", true, false, false, true, true,
                    "");

                // Print and export are added but disabled.
                portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.FUNCTION_OPEN_WITH_PRINT,
                    ResourceManager.Instance.GetResourceString(SiEStringResource.MO_BT_PRINTORDER), ResourceManager.GetResourceImageBrush(SiEImageBrushResource.br_com_btnmnu_printOrder), "0", false, false, false, false, true,
                    "");

                portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.FUNCTION_OPEN_WITH_EXPORT,
                    ResourceManager.Instance.GetResourceString(SiEStringResource.MO_BT_EXPORTORDER), ResourceManager.GetResourceImageBrush(SiEImageBrushResource.br_com_btnmnu_exportOrder), "0", false, false, false, false, true,
                    "");
            }
            else
            {
                // Coming from order-data creation keeps the existing menu and only updates the
                // edit and add-to-cart entries.
                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.FUNCTION_OPEN_EDIT, null, true, null, false, false, false, null);
                portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.FUNCTION_NEXT, null, false, null, false, false, false, null);
            }
            AnalyticsHelper.TrackView("CreateRestorationData");
            
            await portalManagerHub.CallEnableShowOrderAsync(false);
        }

        #endregion

        /// <summary>
        /// Reacts to the host's 3D preview status. Initialized rebuilds the step menu as if in the
        /// preview state and hides the dock icon. LoadFinished shows the portal again and returns
        /// to check-order. Closed and LoadingStarted do nothing, and any other status throws.
        /// </summary>
        public override async Task Preview3DModelStatusChangedAsync(ModelStatus status)
        {
            switch (status)
            {
                case ModelStatus.Initialized:
                    // CheckImpressionState is passed explicitly, so the preview entry is drawn as
                    // selected whatever ActiveState holds at that moment.
                    createRestorationStepMenu(CheckImpressionState, openedRemotely);
                    portalManagerHub.CallUpdateDockIcon(false, null, null);                    
                    break;

                case ModelStatus.LoadFinished:
                    await portalManagerHub.CallRequestPortalVisibilityAsync(VisibilityMode.Visible);
                    //back to checkorder
                    await GoToStateCheckOrderAsync(RuntimeData.CurrentOrder);
                    break;

                default:
                    throw new ArgumentOutOfRangeException($"{nameof(status)}");

                case ModelStatus.Closed:
                case ModelStatus.LoadingStarted:
                    break;
            }
        }

        /// <summary>
        /// Only logs a warning and returns a completed task; the flag is not used here.
        /// </summary>
        public override Task SetShowOrderFlagAsync(bool showOrderEnabled)
        {
            MessageHandler.LogWarn("SetShowOrderFlag not valid in this context");
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Only stores the status. The next rebuild of the check-order step menu uses it to enable
        /// or disable the preview entry.
        /// </summary>
        public override void CaseStatusChanged(CaseStatus status)
        {
            this.caseStatus = status;
        }

        /// <summary>
        /// Only logs a warning; order status changes from the host are not acted on.
        /// </summary>
        public override void OrderStatusChanged(OrderStatus status)
        {
            MessageHandler.LogWarn("OrderStatusChanged not valid in this context");
        }

        /// <summary>
        /// Calls the base table builder first and then appends the transitions used here. Each
        /// transition links a source state and a numbered event to a target state and its handler.
        /// Handlers that are not async use Transition; the rest use AsyncTransition. The returned
        /// initialized state becomes ActiveState in StartAsync.
        /// </summary>
        public override State BuildTransitionsTable()
        {
            base.BuildTransitionsTable();

            // The same event number leads to different targets depending on the source state. For
            // example, 9 from the start, contractor list, impression, accept and open-file states
            // all lead to check-order.
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs(2), LoginState, onLoginAsync));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs(21), ExitState, onExitAsync));

            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs(9), CheckOrderState, onCheckOrder));
            Transitions.Add(new AsyncTransition(StartState, new StateEventArgs(23), ContractorOrderListState, onContractorOrderListAsync));

            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs(23), ContractorOrderListState, onContractorOrderListAsync));
            Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs(4), CreateRestorationDataState, onCreateRestorationData));

            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs(21), ExitState, onExitAsync));
            Transitions.Add(new AsyncTransition(ContractorOrderListState, new StateEventArgs(21), ExitState, onExitAsync));
            Transitions.Add(new AsyncTransition(ContractorOrderListState, new StateEventArgs(19), OpenDentalCaseFileState, onOpenDentalCaseFileAsync));
            Transitions.Add(new AsyncTransition(ContractorOrderListState, new StateEventArgs(4), CreateRestorationDataState, onCreateRestorationData));
            Transitions.Add(new AsyncTransition(ContractorOrderListState, new StateEventArgs(7), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(ContractorOrderListState, new StateEventArgs(9), CheckOrderState, onCheckOrder));
            Transitions.Add(new AsyncTransition(ContractorOrderListState, new StateEventArgs(16), ViewWorkTicketState, onViewWorkTicketAsync));
            
            Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs(23), ContractorOrderListState, onContractorOrderListAsync));

            Transitions.Add(new AsyncTransition(CreateRestorationDataState, new StateEventArgs(23), ContractorOrderListState, onContractorOrderListAsync));

            Transitions.Add(new AsyncTransition(CreateOrderDataState, new StateEventArgs(23), ContractorOrderListState, onContractorOrderListAsync));

            Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs(17), CheckImpressionState, onCheckImpressionAsync));

            Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs(7), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs(23), ContractorOrderListState, onContractorOrderListAsync));

            // Accept-or-decline is reachable only from check-order, the impression preview and the
            // opened case file, so onAcceptOrder always runs after one of those screens.
            Transitions.Add(new Transition(CheckOrderState, new StateEventArgs(18), AcceptOrderState, onAcceptOrder));

            Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs(21), ExitState, onExitAsync));

            Transitions.Add(new Transition(CheckImpressionState, new StateEventArgs(18), AcceptOrderState, onAcceptOrder));

            Transitions.Add(new AsyncTransition(CheckImpressionState, new StateEventArgs(9), CheckOrderState, onCheckOrder));
            Transitions.Add(new AsyncTransition(CheckImpressionState, new StateEventArgs(7), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(CheckImpressionState, new StateEventArgs(23), ContractorOrderListState, onContractorOrderListAsync));
            Transitions.Add(new AsyncTransition(CheckImpressionState, new StateEventArgs(21), ExitState, onExitAsync));

            Transitions.Add(new AsyncTransition(AcceptOrderState, new StateEventArgs(23), ContractorOrderListState, onContractorOrderListAsync));
            Transitions.Add(new AsyncTransition(AcceptOrderState, new StateEventArgs(17), CheckImpressionState, onCheckImpressionAsync));
            Transitions.Add(new AsyncTransition(AcceptOrderState, new StateEventArgs(9), CheckOrderState, onCheckOrder));

            Transitions.Add(new AsyncTransition(AcceptOrderState, new StateEventArgs(21), ExitState, onExitAsync));
            // The order-model purchase (from InlabStatesManager.2.cs)
            Transitions.Add(new Transition(OrderListState, new StateEventArgs(11), OrderModelState, onOrderModel));
            Transitions.Add(new Transition(AcceptOrderState, new StateEventArgs(11), OrderModelState, onOrderModel));
            Transitions.Add(new AsyncTransition(OrderModelState, new StateEventArgs(7), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(OpenDentalCaseFileState, new StateEventArgs(7), OrderListState, onOrderListAsync));
            Transitions.Add(new AsyncTransition(OpenDentalCaseFileState, new StateEventArgs(23), ContractorOrderListState, onContractorOrderListAsync));
            Transitions.Add(new AsyncTransition(OpenDentalCaseFileState, new StateEventArgs(9), CheckOrderState, onCheckOrder));
            Transitions.Add(new Transition(OpenDentalCaseFileState, new StateEventArgs(18), AcceptOrderState, onAcceptOrder));
            Transitions.Add(new AsyncTransition(OpenDentalCaseFileState, new StateEventArgs(21), ExitState, onExitAsync));

            Transitions.Add(new AsyncTransition(AddToCartState, new StateEventArgs(14), CreateOrderDataState, onCreateOrderDataAsync));

            // Leaving the work ticket uses the same handler for both lists; which list is shown
            // follows the target state.
            Transitions.Add(new Transition(ViewWorkTicketState, new StateEventArgs(7), OrderListState, onOrderListFromWorkticket));
            Transitions.Add(new Transition(ViewWorkTicketState, new StateEventArgs(23), ContractorOrderListState, onOrderListFromWorkticket));

            return InitializedState;
        }

        /// <summary>
        /// Performs requests from views and the host. Most cases map to a GoToState... call, a
        /// dock-icon update or a list filter change. Requests that need an order throw
        /// ArgumentNullException when arg is not an Order. Unknown requests go to the base class,
        /// and a failure there is only logged as unsupported.
        /// </summary>
        public override async Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null)
        {
            Order order = arg as Order;

            switch (actionRequest)
            {
                case StateMachineActionRequest.OrderModelRequested: // from InlabStatesManager.2.cs
                    if (order != null)
                    {
                        // The waiting indicator covers only the order-model transition and is
                        // hidden after it completes.
                        showWaitingIndicator();
                        await GoToStateOrderModelAsync(order);
                        hideWaitingIndicator();
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.OrderModelRequested - arg is null");
                        throw new ArgumentNullException(nameof(arg));
                    }
                    break;

                #region order list

                case StateMachineActionRequest.ShowOrderList:
                    await GoToStateOrderlistAsync();
                    break;
                case StateMachineActionRequest.ShowOrderListFromManager:
                    // inModelProcess clients exit the portal. If uploads are still running, the
                    // user must confirm, and confirming cancels them. Other clients only hide the
                    // portal and remember that it is in the background.
                    if (RuntimeData.ClientType == PortalClientType.inModelProcess)
                    {
                        bool doExit = true;
                        // The list is materialized with ToList so cancelUploads gets a fixed
                        // snapshot while upload states may change.
                        var uploadingTasksInfo = RuntimeData.OrderUploadInfoDictionary.Values.Where(uploadInfo => uploadInfo.UploadState == FileState.Uploading).ToList();
                        if (uploadingTasksInfo.Count > 0)
                        {
                            doExit = MessageHandler.ShowYesNoMessageBox(string.Empty, ResourceManager.Instance.GetResourceString(SiEStringResource.MO_TXT_ORDER_ONLYSAVED_EDIT));
                            if (doExit)
                            {
                                cancelUploads(uploadingTasksInfo);
                            }
                        }
                        if (doExit)
                        {
                            await portalManagerHub.CallEnableShowOrderAsync(true);
                            await GoToStateExitAsync(null);
                        }
                    }
                    else
                    {
                        isPortalInBackground = true;
                        await portalManagerHub.CallRequestPortalVisibilityAsync(VisibilityMode.Hidden);
                    }
                    break;
                case StateMachineActionRequest.ClosePortal:
                    await closePortalClientAsync();
                    break;
                case StateMachineActionRequest.ShowOrderListAcceptedOrders:
                    ((IInLabOrderListViewModel)this.contractorOrderListView.DataContext).AcceptedOrdersIsChecked = true;
                    await GoToStateOrderlistAsync(new List<Order> { order });
                    acceptOrDeclineOrderViewModel.Comment = string.Empty;
                    break;
                case StateMachineActionRequest.ShowOrderListDeclinedOrders:
                    ((IInLabOrderListViewModel)this.contractorOrderListView.DataContext).DeclinedOrdersIsChecked = true;
                    await GoToStateOrderlistAsync(new List<Order> { order });
                    acceptOrDeclineOrderViewModel.Comment = string.Empty;
                    break;
                case StateMachineActionRequest.DownloadFileProgress:
                    // The argument only has to be a File; reaching this case enables the preview
                    // entry of the step menu without reading the file's progress.
                    if (arg is File)
                    {
                        portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.FUNCTION_NEXT_STEP, true, false, true, false, false, false, false);
                    }
                    else
                    {
                        MessageHandler.LogWarn("argument not of Type File");
                    }

                    break;
                #endregion

                case StateMachineActionRequest.OpenDentalCaseFile:
                    if (order != null)
                    {
                        // The active state is recorded so a cancelled open returns to the screen
                        // the request came from.
                        returnToStateByCancel = ActiveState;
                        overrideCursor(true);
                        await GoToStateOpenDentalCaseFileAsync(order);
                        overrideCursor(false);
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.OpenDentalCaseFile - arg is null");
                        throw new ArgumentNullException(nameof(arg));
                    }
                    break;
                case StateMachineActionRequest.IdleFileDownload:
                    portalManagerHub.CallUpdateDockIcon(true, 0.0, null);
                    break;
                case StateMachineActionRequest.RemoveDockIcon:
                    portalManagerHub.CallUpdateDockIcon(false, 0.0, null);
                    break;
                case StateMachineActionRequest.FileTransferProgress:
                    // The argument must be a boxed int. Other types, including a double, leave
                    // progress null and skip the update.
                    int? progress = arg as int?;
                    if (progress != null)
                    {
                        portalManagerHub.CallUpdateDockIcon(false, progress, null);
                    }
                    break;
                case StateMachineActionRequest.OpenRestorationData:
                    if (order != null)
                    {
                        await GoToStateCreateRestorationDataAsync(order);
                    }
                    else
                    {
                        MessageHandler.LogWarn("StateMachineActionRequest.CreateRestorationData - arg is null");
                        throw new ArgumentNullException(nameof(arg));
                    }
                    break;
                case StateMachineActionRequest.OpenWorkTicket:
                    // The purchaser filter is set first, so the navigation below targets the
                    // purchaser list and its view exists afterwards.
                    RuntimeData.UserRoleFilter = UserRole.Purchaser;
                    
                    await GoToStateOrderlistAsync(arg as List<Order>);

                    var orderViewModel = (IInLabOrderListViewModel)purchaserOrderListView.DataContext;
                    var selectedStates = orderViewModel.GetCurrentFilterSettings();
                    // Both names refer to the same list at first. Orders passed with the request
                    // replace the filter: one order shows only its own state, and several show
                    // Canceled, Processed and Ordered.
                    var availableStates = selectedStates;
                    //order from email or case status switch from client while workticket is open
                    if (arg is List<Order> orderList)
                    {
                        if (orderList.Count == 1)
                        {
                            availableStates = new List<OrderState> { orderList.First().State };
                        }
                        else if (orderList.Count > 1)
                        {
                            availableStates = new List<OrderState> { OrderState.Canceled, OrderState.Processed, OrderState.Ordered };
                        }
                    }

                    // The comparison is by reference, so any replacement list triggers a reload,
                    // even one with the same states. Without orders, no reload happens.
                    if (availableStates != selectedStates)
                    {
                        //in case case status switched from client while workticket is open, user has also to refresh list                      
                        await orderViewModel.LoadOrdersAsync(availableStates);
                    }
                    break;
                case StateMachineActionRequest.OpenWorkTicketAsContractor:
                    // The contractor filter routes the navigation below to the contractor list,
                    // which must already have been created because its view model is read right
                    // after.
                    RuntimeData.UserRoleFilter = UserRole.Contractor;
                    var order2 = arg as Order;
                    await GoToStateOrderlistAsync(new List<Order>{order2});
                    var contractorViewModel = (IInLabOrderListViewModel)contractorOrderListView.DataContext;
                    var contractorSelectedStates = contractorViewModel.GetCurrentFilterSettings();
                    // With an order, the list is reloaded to show only that order's state; without
                    // one, the current filter is kept and nothing is reloaded.
                    var contractorAvailableStates = order2 != null ? new List<OrderState> { order2.State } : contractorSelectedStates;
                    if (contractorAvailableStates != contractorSelectedStates)
                    {
                        //in case case status switched from client while workticket is open, user has also to refresh list                      
                        await contractorViewModel.LoadOrdersAsync(contractorAvailableStates);
                    }
                    break;
                default:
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
        /// Opens an order in check-order from the start state. It counts as a remote open if the
        /// portal was in the background or already opened remotely, and that flag is kept. It
        /// always reports success.
        /// </summary>
        public override async Task<bool> OpenOrderAsync(Order order)
        {
            openedRemotely = (isPortalInBackground || openedRemotely);
            ActiveState = StartState;
            await GoToStateCheckOrderAsync(order);
            return true;
        }

        /// <summary>
        /// Refreshes the purchaser list only when it is the active screen; in any other state the
        /// new order appears at the next list load. It always returns true.
        /// </summary>
        public override async Task<bool> AddNewOrderAsync(Order order)
        {
            if (ActiveState.ToString().Equals(OrderListState.ToString()))
            {
                await ((IInLabOrderListViewModel)purchaserOrderListView.DataContext).UpdateOrderListAsync();
            }
            return true;
        }

        /// <summary>
        /// The choice depends on an exact match: only a filter equal to Purchaser shows the
        /// purchaser list, and any other value, including combined flags, shows the contractor
        /// list.
        /// </summary>
        public override async Task GoToStateOrderlistAsync(List<Order> submittedOrders = null)
        {
            if (this.RuntimeData.UserRoleFilter == UserRole.Purchaser)
            {
                await changeStateAsync(States.OrderList, submittedOrders);
            }
            else
            {
                await changeStateAsync(States.ContractorOrderList, submittedOrders);
            }
        }

        // The order comment save, from InlabStatesManager.2.cs.
        public virtual async Task UpdateOrderCommentAsync(string newComment)
        {
            // Saves the comment only when it differs from the first stored comment. With no
            // current order nothing happens.
            Order currentOrder = RuntimeData.CurrentOrder;
            OrderComment currentComment = currentOrder?.OrderComments.FirstOrDefault();
            if (currentOrder != null && currentComment?.Comment != newComment)
            {
                // An order without comments gets a new comment object, so the first entry always
                // holds the latest text.
                if (currentComment == null)
                {
                    currentComment = new OrderComment();
                    currentOrder.OrderComments.Add(currentComment);
                }
                // The local comment is changed before the server call, so a failed save leaves the
                // new text shown locally but not stored on the server.
                currentComment.Comment = newComment;
                try
                {
                    await portalClientData.SaveOrderCommentAsync(currentOrder.Uid, newComment);
                }
                catch (Exception ex)
                {
                    MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_IconErrorOk, SiEStringResource.Caption_Error, SiEStringResource.SaveCommentHasFailed);
                }
            }
        }
    }
}
