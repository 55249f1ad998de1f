/*
 * Runs the purchaser side of the order workflow on top of OrderSendingStatesManager. After login
 * it loads the company, sets the session culture and translation lists, creates the order on the
 * server with its restorations and image catalogs, starts the case file upload, and then moves to
 * the restoration data state. Each state handler replaces the content of guiContainerClient and
 * rebuilds or updates the step menu through portalManagerHub. The order list view and its view
 * model are built on first use and then reused. Running uploads are tracked in
 * RuntimeData.OrderUploadInfoDictionary by order Uid, and the close and cancel requests check that
 * dictionary before they decide what to do.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using SiCommonPortalInterface;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.GoogleAnalytics;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using static Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums;
using Evvovik.PortalClient.Domain.Model.Results;
using static Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using Evvovik.PortalClient.NavigationService.ViewModels.Interfaces;
using Evvovik.PortalClient.NavigationService.Views;
using Unity;

namespace Evvovik.PortalClient.InfrastructureService
{
  /// <summary>
  /// Purchaser variant of the order sending state manager. checkLoggedInUserRole lets a login
  /// continue only when the role includes the Purchaser flag.
  /// </summary>
  public class CerecOrderStatesManager : OrderSendingStatesManager
  {
    #region Membervariablen

    /// <summary>
    /// Assigned only when the order list view is first built in onOrderListAsync or
    /// onAddToCartAndSubmitAsync. It stays null until then, and RefreshEnvironmentDataAsync checks
    /// for that before using it.
    /// </summary>
    protected override IOrderListViewModel orderListViewModel { get; set; }

    #endregion

    #region Konstruktor

    /// <summary>
    /// Konstruktor
    /// </summary>
    public CerecOrderStatesManager(IRuntimeData runtimeData, IMessageHandler messageHandler, IPortalClientData portalClientData, IUnityContainer container, IPortalManagerHub portalManagerHub) : base(runtimeData, messageHandler,
        portalClientData, container, portalManagerHub)
    {
    }

    #endregion

    #region Private Methods

    /// <summary>
    ///   Anlegen der Restorationen.
    /// </summary>
    /// <param name = "order">Auftrag.</param>
    private async Task createRestorationsAsync(Order order)
    {
      // The order data service is resolved from the Unity container on every call instead of being
      // kept in a field.
      IOrderData cerecConnectOrderData = Container.Resolve<IOrderData>();

      // Each restoration is sent in its own call, so a failure on one is reported and the loop
      // goes on with the next.
      foreach (Restoration restoration in order.Restorations)
      {
        // Starts as an empty result so that the status check below still has an object if the call
        // throws.
        AddRestorationResult addRestorationResult = new AddRestorationResult();

        try
        {
          // Needs order.Uid, which createOrderAsync sets first. Material, MaterialClass,
          // FinalShade and StumpShade are all dereferenced inside the try, so a missing one ends
          // up in the exception handler.
          addRestorationResult = await cerecConnectOrderData.AddRestorationAsync(order.Uid,restoration.RestorationElements.ToArray(),
                                                         restoration.Type,
                                                         restoration.Material.Name, restoration.MaterialClass.Name,
                                                         restoration.Material.Company,
                                                         restoration.FinalShade.Guide,
                                                         restoration.FinalShade.Color,
                                                         restoration.StumpShade.Guide,
                                                         restoration.StumpShade.Color,
                                                         restoration.MetaInfo);
        }
        catch (Exception e)
        {
          this.MessageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_OkCancel, SiEStringResource.SirCEREC, SiEStringResource.CerecConnectOrderStateManagerErrorAddRestoration, SiEStringResource.ErrorContactTechnician);
        }
        // Only a successful add writes the server-side id back into the restoration. On any other
        // status its Uid is left as it was.
        if (addRestorationResult.Status == AddRestorationResultCode.AddRestorationSuccessful)
        {
          restoration.Uid = addRestorationResult.RestorationId;
        }
      }
    }

    /// <summary>
    /// Sends all image catalogs of the order in a single call and skips the call when the list is
    /// null or empty. The returned status is only logged, not acted on.
    /// </summary>
    private async Task createImageCatalogsAsync(Order order)
    {
      IOrderData cerecConnectOrderData = Container.Resolve<IOrderData>();
      if (order.ImageCatalogs != null && order.ImageCatalogs.Count > 0)
      {
        try
        {
          var addImageCatalogsResult = await cerecConnectOrderData.AddImageCatalogsAsync(order.Uid, order.ImageCatalogs.ToArray());
          MessageHandler.LogDebug($"AddImageCatalogs returns: {addImageCatalogsResult.Status}");
        }
        catch (Exception ex)
        {
          this.MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_OkCancel, SiEStringResource.SirCEREC, SiEStringResource.CerecConnectOrderStateManagerErrorCreateImageCatalogs, SiEStringResource.ErrorContactTechnician);
        }
      }
    }

    /// <summary>
    /// Called by onLoginAsync after a successful login, before the company result is checked, so
    /// the message center starts even when the company fetch fails.
    /// </summary>
    private void startMessageCenter(Guid userId, Guid sessionId)
    {
      createMessageCenter(userId, sessionId);
    }

    /// <summary>
    /// Adds the order to the cart, then submits only that order. The result is true only when both
    /// steps report success. An exception in either step is shown to the user and leaves the result
    /// false. The order becomes InCart and the show-order button is enabled as soon as the add
    /// succeeds, even if the submit fails afterwards.
    /// </summary>
    protected virtual async Task<bool> addOrderAndSubmitCart(Order order)
    {
      bool result = false;

      IOrderData cerecConnectOrderData = Container.Resolve<IOrderData>();

      AddOrderToCartResult addToCartResult = new AddOrderToCartResult();

      try
      {
        addToCartResult = await cerecConnectOrderData.AddOrderToCartAsync(order);
      }
      catch (Exception e)
      {
        this.MessageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_OkCancel, SiEStringResource.SirCEREC, SiEStringResource.CerecConnectErrorSubmitOrder, SiEStringResource.ErrorContactTechnician);
      }
      // The submit is attempted only after a successful add; otherwise the method returns false
      // without contacting the cart again.
      if (addToCartResult.Status == AddOrderToCartResultCode.AddOrderToCartSuccessful)
      {
        order.State = OrderState.InCart;

        // Order button must be enabled
        await portalManagerHub.CallEnableShowOrderAsync(true);

        var submitResult = new SubmitCartResult();

        try
        {
          // Submits a one-element array with this order's Uid, so other orders already in the cart
          // are not submitted.
          submitResult = await cerecConnectOrderData.SubmitSelectedOrdersFromCartAsync(RuntimeData.User.Username, RuntimeData.UserPasswordHash, new[] { order.Uid });
        }
        catch (Exception e)
        {
          this.MessageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_OkCancel, SiEStringResource.SirCEREC, SiEStringResource.CerecConnectErrorSubmitOrder, SiEStringResource.ErrorContactTechnician);
        }
        // The add status is already known to be successful at this point, so the result
        // effectively depends on the submit status.
        result = (submitResult.Status == SubmitCartResultCode.SubmitCartSuccessful &&
                  addToCartResult.Status == AddOrderToCartResultCode.AddOrderToCartSuccessful);
      }
      return result;
    }

    /// <summary>
    /// Expects args.Parameter to be a List&lt;Order&gt; with at least one element. Only element 0
    /// is added and submitted, but the whole list is handed to the order list view afterwards.
    /// </summary>
    protected override async Task onAddToCartAndSubmitAsync(object sender, StateEventArgs args)
    {
      List<Order> listOfSubmittedOrders = args.Parameter as List<Order>;

      bool addOrderAndSubmitCartResult = false;

      // A null parameter, or one of another type, skips the submit and leads to the LogError
      // branch below.
      if (listOfSubmittedOrders != null)
        addOrderAndSubmitCartResult = await addOrderAndSubmitCart(listOfSubmittedOrders[0]);

      if (addOrderAndSubmitCartResult)
      {
        portalManagerHub.DeleteStepMenu();

        // First visit: build the list view and its view model. Unlike onOrderListAsync, no orders
        // are loaded here, because ShowSubmittedOrdersAsync below fills the list.
        if (cerecConnectOrderListView == null)
        {
          cerecConnectOrderListView = getOrderListView();
          guiContainerClient.Children.Clear();
          guiContainerClient.Children.Add(cerecConnectOrderListView);
          orderListViewModel = getViewModel<ICerecConnectOrderListViewModel>();
          orderListViewModel.Initialize();
          // set the data context for the view
          cerecConnectOrderListView.DataContext = orderListViewModel;
          orderListViewModel.CreatedOrder = createdOrder;
        }
        else
        {
          // Reuses the cached view. It is added again only when the container is empty or shows a
          // different view type, so a list that is already visible is not rebuilt.
          UIElement guiMainMenu = guiContainerClient.Children.Cast<UIElement>().FirstOrDefault();
          if (guiMainMenu == null || guiMainMenu.GetType() != typeof(CerecConnectOrderListView))
          {
            guiContainerClient.Children.Clear();
            guiContainerClient.Children.Add(cerecConnectOrderListView);
          }
        }

        // Runs on both the first-build and the reuse paths, so the submitted orders always end up
        // in the list.
        await orderListViewModel.ShowSubmittedOrdersAsync(listOfSubmittedOrders);

        AnalyticsHelper.TrackView("OrderList");
      }
      else
        MessageHandler.LogError("AddToCart or submit on oneClick-submit failed.");
    }

    /// <summary>
    /// args.Parameter is cast straight to Order, so a parameter of another type throws before
    /// anything is sent. Whatever the add result, the dock icon is cleared and the state machine
    /// moves to the order list.
    /// </summary>
    protected override async Task onAddToCartAsync(object sender, StateEventArgs args)
    {
      Order order = (Order)args.Parameter;

      MessageHandler.LogDebug($"Adding order {order.Uid} to cart");

      AddOrderToCartResult addToCartResult = new AddOrderToCartResult();
      try
      {
        // The service is resolved and used in one expression, so a resolution failure is also
        // caught below.
        addToCartResult = await Container.Resolve<IOrderData>().AddOrderToCartAsync(order);
        MessageHandler.LogDebug($"AddToCart result: {addToCartResult.Status}");
      }
      catch (Exception e)
      {
        this.MessageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_OkCancel, SiEStringResource.SirCEREC, SiEStringResource.CerecConnectAddToCartButtonErrorAddingOrderToCart, SiEStringResource.ErrorContactTechnician);
      }
      // Only a successful add changes the order state to InCart and enables the show-order button.
      if (addToCartResult.Status == AddOrderToCartResultCode.AddOrderToCartSuccessful)
      {
        order.State = OrderState.InCart;

        // Order button must be enabled
        await portalManagerHub.CallEnableShowOrderAsync(true);
      }
      // Remove dockIcon
      portalManagerHub.CallUpdateDockIcon(false, null, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ClientAbortedByUser));

      // Show Orderlist
      await GoToStateOrderlistAsync(null);
    }

    /// <summary>
    /// Builds a two-item step menu (back and edit), shows the check order view with a waiting
    /// indicator, and stores the passed order as RuntimeData.CurrentOrder before the view model
    /// loads it.
    /// </summary>
    protected override async Task onCheckOrder(object sender, StateEventArgs eventArgs)
    {
      portalManagerHub.DeleteStepMenu();
      // openedRemotely decides what Back does: CloseError when the order was opened from outside,
      // otherwise a return to the order list.
      portalManagerHub.AddStepmenuItem(openedRemotely ? SiEPortalStepMenuItemFunction.CloseError : SiEPortalStepMenuItemFunction.ShowOrderList,
        PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.Back),
        PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.DentalBackButton), "0");
      portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.GoToEditOrderData, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DownloadOrderEdit),
        PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.Wrench), "0", true, true, true);
      CheckOrderView checkOrderView = new CheckOrderView();
      guiContainerClient.Children.Clear();
      guiContainerClient.Children.Add(checkOrderView);

      // The view model comes from getViewModel and is bound to a view that is created new on every
      // call.
      ICheckOrderViewModel currentViewModel = getViewModel<ICheckOrderViewModel>();
      checkOrderView.DataContext = currentViewModel;
      currentViewModel.ShowWaitingIndicator();
      guiContainerClient.Children.Clear();
      guiContainerClient.Children.Add(checkOrderView);
      // A parameter that is not an Order gives null here, and that null is stored as CurrentOrder
      // and passed on to SetOrder.
      Order order = eventArgs.Parameter as Order;
      RuntimeData.CurrentOrder = order;
      // The waiting indicator stays visible until SetOrder has finished.
      await currentViewModel.SetOrder(order);
      currentViewModel.HideWaitingIndicator();
    }

    /// <summary>
    /// Acts only on orders that have no server Uid yet (Guid.Empty). An order that already has one
    /// returns at once, so calling this after a second login sends no new create request.
    /// </summary>
    protected override async Task createOrderAsync(Order order, System.Threading.CancellationToken ct = default)
    {
      if (order.Uid.Equals(Guid.Empty))
      {
        CreateOrderResult createOrderResult = new CreateOrderResult();
        try
        {
          // If this throws, the handler runs and the status check below decides whether the method
          // continues or throws.
          createOrderResult = await Container.Resolve<IOrderData>().CreateOrderAsync();
        }
        catch (Exception e)
        {
          MessageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_OkCancel, SiEStringResource.SirCEREC,
                                          SiEStringResource.CerecConnectErrorCreateOrder,
                                          SiEStringResource.ErrorContactTechnician);
        }

        // The server id and order number are written into the order before restorations and
        // catalogs are added, because both of those calls need order.Uid.
        if (createOrderResult.Status == CreateOrderResultCode.CreateOrderSuccessful)
        {
          MessageHandler.LogDebug($"CreateOrderAsync() - received order uid and order number, uid: {createOrderResult.OrderId}, number: {createOrderResult.OrderNumber}");
          order.Uid = createOrderResult.OrderId;
          order.OrderNumber = createOrderResult.OrderNumber;

          // Zunächst die Datensätze für die Anlegen
          try
          {
            // Restorations and image catalogs are wrapped separately, so a failure in one still
            // lets the other run and the upload start.
            await createRestorationsAsync(order);
          }
          catch (Exception ex)
          {
            this.MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_OkCancel, SiEStringResource.SirCEREC, SiEStringResource.CerecConnectOrderStateManagerErrorAddRestoration, SiEStringResource.ErrorContactTechnician);
          }

          try
          {
            await createImageCatalogsAsync(order);
          }
          catch (Exception ex)
          {
            this.MessageHandler.HandleException(ex, true, PortalMessageBoxType.eMBT_OkCancel, SiEStringResource.SirCEREC, SiEStringResource.CerecConnectOrderStateManagerErrorCreateImageCatalogs, SiEStringResource.ErrorContactTechnician);
          }

          // Holds uploadLockObject while the case file name is checked and uploadDentalCaseFile
          // registers the upload, so these two steps do not interleave with other code that takes
          // the same lock.
          lock (uploadLockObject)
          {
            // The file name comes from the parameter, but the upload uses
            // RuntimeData.CurrentOrder. Both callers in this class pass RuntimeData.CurrentOrder,
            // so in practice these are the same object.
            if (!string.IsNullOrWhiteSpace(order.DentalCaseFile.LocalFileName))
            {
              MessageHandler.LogDebug($"createOrderAsync - uploading dental case file for order {RuntimeData.CurrentOrder.Uid}");
              uploadDentalCaseFile(RuntimeData.CurrentOrder);
            }
          }
        }
        else 
        {
          // Logs the failure and rethrows it. goToFirstStateAfterLoginAsync and onLoginAsync catch
          // the exception and still go on to the restoration data state.
          MessageHandler.LogWarn($"CreateOrderFailed, status: {createOrderResult.Status}");
          throw new Exception($"Create order failed, status: {createOrderResult.Status}");
        }
      }
    }

    /// <summary>
    /// HasFlag is true whenever the Purchaser bit is set, whatever other bits the role has. For
    /// example, Purchaser combined with another role passes, while a role without Purchaser fails.
    /// </summary>
    protected override bool checkLoggedInUserRole(UserRole userRole)
    {
      return (userRole.HasFlag(UserRole.Purchaser));
    }

    /// <summary>
    /// In this Method after login or option we load depending informations and startup the application.
    /// </summary>
    protected override async Task goToFirstStateAfterLoginAsync()
    {
      // Runs the steps in a fixed order: company, culture, translations, create order, restoration
      // data state. If the company fetch does not succeed, none of the later steps run and the
      // active state stays unchanged.
      ICompanyData cerecConnectCompanyData = Container.Resolve<ICompanyData>();
      var result = new GetCompanyResult();

      // get company and save to RuntimeData
      try
      {
        // A thrown exception leaves result as a new GetCompanyResult, which then has to pass the
        // success check below before anything else happens.
        result = await cerecConnectCompanyData.GetCompanyAsync();
      }
      catch (Exception e)
      {
        this.MessageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_OkCancel, SiEStringResource.SirCEREC, SiEStringResource.CerecConnectErrorFailedToGetCompanyData, SiEStringResource.ErrorContactTechnician);
      }
      if (result.Status == GetCompanyResultCode.GetCompanySuccessful)
      {
        RuntimeData.Company = result.Company;

        // Da als Puchaser beim Anlegen eines Auftrages die Lets-Id stehen muss, muss diese hier nochmal explizit gesetzt werden
        if (RuntimeData.CurrentOrder != null)
        {
          RuntimeData.CurrentOrder.Purchaser = result.Company;
        }

        // Culture, translations and order creation each have their own try, so a failure in one
        // step is shown and the next step still runs.
        try
        {
          await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture);
        }
        catch (Exception e)
        {
          MessageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_OkCancel, SiEStringResource.SirCEREC, SiEStringResource.CerecConnectErrorFailedToSetCulture, SiEStringResource.ErrorContactTechnician);
        }

        try
        {
          await loadTranslationListsAsync(RuntimeData);
        }
        catch (Exception e)
        {
          MessageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_OkCancel, SiEStringResource.SirCEREC, SiEStringResource.CerecConnectErrorFailedToLoadTranslations, SiEStringResource.ErrorContactTechnician);
        }

        try
        {
          await createOrderAsync(RuntimeData.CurrentOrder);
        }
        catch (Exception e)
        {
          MessageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_OkCancel, SiEStringResource.SirCEREC, SiEStringResource.CerecConnectErrorCreateOrder, SiEStringResource.ErrorContactTechnician);
        }

        // Reached even if order creation failed, so the restoration data view can open with an
        // order that has no server Uid.
        await GoToStateCreateRestorationDataAsync(RuntimeData.CurrentOrder);
      }
    }

    /// <summary>
    /// The parameter is read with as, so a non-Order value makes both CurrentOrder and the view
    /// model's order null. The step menu is fully rebuilt unless the previous state was
    /// CreateOrderDataState, in which case only two items are updated. The show-order button is
    /// always disabled at the end.
    /// </summary>
    protected override async Task onCreateRestorationData(object sender, StateEventArgs eventArgs)
    {
      IRestorationDataViewModel currentViewModel = getViewModel<IRestorationDataViewModel>();
      RuntimeData.CurrentOrder = eventArgs.Parameter as Order;
      currentViewModel.SetOrder(eventArgs.Parameter as Order);
      // getRestorationDataView may return null. In that case the container keeps its current
      // content, but the view model, the menu and the show-order button are still updated.
      ContentControl currentView = getRestorationDataView();
      if (currentView != null)
      {
        currentView.DataContext = currentViewModel;
        guiContainerClient.Children.Clear();
        guiContainerClient.Children.Add(currentView);
      }
      // Coming from CreateOrderDataState, the menu already exists and only its enabled items
      // change; any other previous state gets a fresh menu.
      if (eventArgs.LastState != CreateOrderDataState)
      {
        // Steplist aktualisieren
        portalManagerHub.DeleteStepMenu();
        // Five items are added in a fixed order: order data, restoration data, order list, check
        // order, add to cart. Their boolean flags are passed to the hub as they are.
        portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.GoToOrderData, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.OrderData),
            PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.DentalBackButton), "0", true, false, false, false, true);
        portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.GoToRestorationData, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.RestorationData),
            PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.DentalRestorationImage), "0", true, true, true, true, true);
        portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.OrderList, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.OrderList),
            PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.DentalDiagnosticsImage), "0", true, false, false, true, true);
        portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.GoToCheckOrder, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.OrderCheck),
            PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.DentalNotesImage), "0", false, false, false, false, true);
        portalManagerHub.AddStepmenuItem(SiEPortalStepMenuItemFunction.AddToCart, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DownloadAddToCart),
            PortalClientResourceManager.GetResourceImageBrush(SiEImageBrushResource.Camera), "0", false, false, false, false, true);
      }
      else
      {
        // Only change the stepMenu for GoTo-Button Case Data!
        portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.GoToRestorationData,
          null, true, null, false, false, false, null);
        // Together with the update above it, this turns the restoration data item on and the order
        // list item off without rebuilding the menu.
        portalManagerHub.UpdateStepMenuItem(SiEPortalStepMenuItemFunction.OrderList,
          null, false, null, false, false, false, null);
      }

      AnalyticsHelper.TrackView("CreateRestorationData");
      //Order button must be disabled
      await portalManagerHub.CallEnableShowOrderAsync(false);
    }

    /// <summary>
    /// If eventArgs.Parameter is set, it must be a boxed bool. On a successful login the order then
    /// goes through the same company, culture, translation and create steps as
    /// goToFirstStateAfterLoginAsync, plus the last-online state. Culture, translations and
    /// last-online are not caught here, so an exception in them leaves the method after the finally
    /// block runs.
    /// </summary>
    protected virtual async Task onLoginAsync(object sender, StateEventArgs eventArgs)
    {
      // The waiting indicator stays up until the finally block, whichever path the method takes.
      loginViewModel.ShowWaitingIndicator();

      bool userIsRemembered = false;
      if (eventArgs != null)
      {
        // A null eventArgs or null Parameter means the user is not remembered. A Parameter that is
        // not a bool throws at the unboxing cast.
        userIsRemembered = (eventArgs.Parameter != null) && (bool)eventArgs.Parameter;
      }
      try
      {
        //do Login with user given by loginViewModel, userIsRemembered, true
        if (await doUserLogin(loginViewModel, userIsRemembered))
        {
          ICompanyData cerecConnectCompanyData = Container.Resolve<ICompanyData>();
          var result = new GetCompanyResult();

          // get company and save to RuntimeData
          try
          {
            // If this throws, result keeps the new GetCompanyResult and the status check below
            // sends the machine back to StartState.
            result = await cerecConnectCompanyData.GetCompanyAsync();
          }
          catch (Exception e)
          {
            MessageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_OkCancel, SiEStringResource.SirCEREC, SiEStringResource.CerecConnectErrorFailedToGetCompanyData, SiEStringResource.ErrorContactTechnician);
          }

          //Start messageCenter after login
          startMessageCenter(RuntimeData.User.Uid, RuntimeData.SessionId);

          // The current order's purchaser is remapped to the company that just logged in, so a
          // change of user also moves the order to its new owner.
          if (result.Status == GetCompanyResultCode.GetCompanySuccessful)
          {
            // Save current User information
            RuntimeData.Company = result.Company;
            // Beim Start und falls der Nutzer sich wechselt, muss der CurrentOrder ebenfalls auf den aktuellen Besitzer umgemappt werden
            if (RuntimeData.CurrentOrder != null)
            {
              RuntimeData.CurrentOrder.Purchaser = result.Company;
            }

            // Restricts the role filter to Purchaser, in line with checkLoggedInUserRole.
            RuntimeData.UserRoleFilter = UserRole.Purchaser;

            // The analytics session starts only when it is enabled in RuntimeData, using the id
            // and URL stored there.
            if (RuntimeData.AnalyticsEnabled)
            {
              portalManagerHub.CallLogDebug("Starting Analytics session");
              AnalyticsHelper.StartSession(RuntimeData.AnalyticsId, RuntimeData.AnalyticsWebsiteUrl, portalManagerHub, RuntimeData);
            }
            //Now do languageselection
            await setSessionCultureAsync(RuntimeData.EnvironmentData.Culture);

            //Now do TranslationLists
            await loadTranslationListsAsync(RuntimeData);

            //Now set Last-Online
            await setLastOnlineState();

            try
            {
              // Only creates the order if it has no Uid yet, and a failure is shown without
              // stopping the move to the restoration data state.
              await createOrderAsync(RuntimeData.CurrentOrder);
            }
            catch (Exception e)
            {
              MessageHandler.HandleException(e, true, PortalMessageBoxType.eMBT_OkCancel, SiEStringResource.SirCEREC, SiEStringResource.CerecConnectErrorCreateOrder, SiEStringResource.ErrorContactTechnician);
            }

            await GoToStateCreateRestorationDataAsync(RuntimeData.CurrentOrder);
          }
          else
          {
            // Company fetch failed: return to StartState instead of opening the order.
            // InputFinished is still set below.
            ActiveState = StartState;
          }
          // Set on both company outcomes, but only when the login itself succeeded.
          loginViewModel.InputFinished = true;
        }
        else
        {
          // Login failed: return to StartState. InputFinished stays unchanged, and the finally
          // block re-enables the controls.
          ActiveState = StartState;
        }
      }
      finally
      {
        // Runs on success, failure and exceptions alike, so the login form never stays locked
        // behind the indicator.
        loginViewModel.HideWaitingIndicator();
        loginViewModel.EnableControls(true);
      }
    }

    /// <summary> This function is valid for all apps </summary>
    protected override async Task onOrderListAsync(object sender, StateEventArgs args)
    {
      // On the first visit this builds the view and loads in-cart orders, ignoring args.Parameter.
      // On later visits it either refreshes the list or shows the oneClick-submitted orders passed
      // in.
      portalManagerHub.DeleteStepMenu();

      if (cerecConnectOrderListView == null)
      {
        cerecConnectOrderListView = getOrderListView();
        guiContainerClient.Children.Clear();
        guiContainerClient.Children.Add(cerecConnectOrderListView);
        orderListViewModel = getViewModel<ICerecConnectOrderListViewModel>();
        orderListViewModel.Initialize();
        // set the data context for the view
        cerecConnectOrderListView.DataContext = orderListViewModel;
        orderListViewModel.CreatedOrder = createdOrder;
        // On the first build, only orders in the InCart state are loaded.
        await orderListViewModel.LoadOrdersAsync(new List<OrderState> { OrderState.InCart });
      }
      else
      {
        // Same reuse check as in onAddToCartAndSubmitAsync: the cached view is added again only if
        // the container does not already show it.
        UIElement guiMainMenu = guiContainerClient.Children.Cast<UIElement>().FirstOrDefault();
        if (guiMainMenu == null || guiMainMenu.GetType() != typeof(CerecConnectOrderListView))
        {
          guiContainerClient.Children.Clear();
          guiContainerClient.Children.Add(cerecConnectOrderListView);
        }

        // Erstellen von oneClick-submittedOrders
        List<Order> listOfSubmittedOrders = args.Parameter as List<Order>;
        // No list in the parameter means a plain refresh; a list means those orders were just
        // submitted and are shown instead.
        if (listOfSubmittedOrders == null)
        {
          await orderListViewModel.UpdateOrderListAsync();
        }
        else
        {
          await orderListViewModel.ShowSubmittedOrdersAsync(listOfSubmittedOrders);
        }
      }

      AnalyticsHelper.TrackView("OrderList");
    }

    /// <summary>
    /// Enforces a size limit of 2147483648 bytes (2 GiB). A larger file opens a file dialog again
    /// and again until the user picks one at or under the limit. Cancelling the dialog leaves the
    /// flag true, so the dialog reopens. For example, 3,000,000,000 bytes is over the limit and
    /// triggers the dialog, while 1,000,000,000 bytes is accepted. FileInfo.Length throws if the
    /// local file does not exist.
    /// </summary>
    protected override void uploadDentalCaseFile(Order currentOrder)
    {
      FileInfo caseFileInfo = new FileInfo(currentOrder.DentalCaseFile.LocalFileName);
      var size = caseFileInfo.Length;
      bool caseFileNotValid = (size > 2147483648); // 2GB
      while (caseFileNotValid)
      {
        Microsoft.Win32.OpenFileDialog openFileDlg = new Microsoft.Win32.OpenFileDialog();
        openFileDlg.Multiselect = false;
        openFileDlg.Title = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.DentalCaseFileRestrictionText);
        openFileDlg.Filter = PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.UploadDerFileFilter);

        bool? result = openFileDlg.ShowDialog();
        if (result.HasValue && result.Value)
        {
          FileInfo selectedFileInfo = new FileInfo(openFileDlg.FileName);
          var newSize = selectedFileInfo.Length;

          // The newly chosen file is checked against the same limit, and the order's file name and
          // local path are updated only when it passes.
          caseFileNotValid = (newSize > 2147483648); // 2GB
          if (!caseFileNotValid)
          {
            currentOrder.DentalCaseFile.FileName = Path.GetFileName(openFileDlg.FileName);
            currentOrder.DentalCaseFile.LocalFileName = openFileDlg.FileName;
          }
        }
      }

      // An upload is registered and started only once per order Uid; a second call for the same
      // Uid returns without uploading.
      if (RuntimeData.OrderUploadInfoDictionary.ContainsKey(currentOrder.Uid) == false)
      {
        // Zum RuntimeData die upload Info summieren
        RuntimeData.OrderUploadInfoDictionary.Add(currentOrder.Uid, currentOrder.OrderUploadInfo);
        // Lege das DockIcon mit den Auftragsinformationen an
        showUploadProgressInDockIcon(currentOrder);
        // Upload
        streamingFileTransferData = Container.Resolve<IStreamingFileTransferData>();
        // The upload task is not awaited, so this method returns while the file is still
        // transferring. The continuation only logs a faulted task.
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
    /// The base refresh runs first. The order list UI is refreshed only when the incoming culture
    /// differs from the stored one and the list view model has already been built.
    /// </summary>
    public override async Task RefreshEnvironmentDataAsync(LanreLixPortalEnvironmentData environmentData, IRuntimeData runtimeData)
    {
      await base.RefreshEnvironmentDataAsync(environmentData, runtimeData);
      if (runtimeData.EnvironmentData.Culture != environmentData.m_sCulture)
      {
        if (orderListViewModel != null)
        {
          // It seems that the await is not perfect synchronized, so the UI build will fail sometimes
          await System.Windows.Application.Current.Dispatcher.Invoke(async () => await orderListViewModel.RefreshUIAsync());
        }
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Calls the base table first and then adds this manager's transitions. Each transition is
    /// keyed by source state and event id. The ViewWorkTicketState to OrderList transition uses the
    /// synchronous Transition type; all the others are AsyncTransition. The machine starts in
    /// InitializedState.
    /// </summary>
    public override State BuildTransitionsTable()
    {
      base.BuildTransitionsTable();

      // States
      // Show Login-View
      Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.Login), LoginState, onLoginAsync));
      // Show Data-View Data-View
      Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.CreateRestorationData), CreateRestorationDataState, onCreateRestorationData));
      // Show Check-Order-View
      Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.CheckOrder), CheckOrderState, onCheckOrder));
      // Exit portal
      Transitions.Add(new AsyncTransition(StartState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));

      //
      // Transitions from LoginState
      //
      // Show Data-View Data-View
      Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int)States.CreateRestorationData), CreateRestorationDataState, onCreateRestorationData));
      // Exit portal
      Transitions.Add(new AsyncTransition(LoginState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));

      //
      // Transitions from OrderListState
      //
      // Exit portal
      Transitions.Add(new AsyncTransition(OrderListState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));

      //
      // Transitions from RestorationDataState
      //
      // Exit portal
      Transitions.Add(new AsyncTransition(EditRestorationDataState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));

      //
      // Transitions from EditOrderDataState
      //
      // Exit portal
      Transitions.Add(new AsyncTransition(EditOrderDataState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));

      //
      // Transitions CheckOrderState
      //
      // Orderlist
      Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListAsync));
      // Exit portal
      Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs((int)States.Exit), ExitState, onExitAsync));
      // Cancel openOrder
      Transitions.Add(new AsyncTransition(CheckOrderState, new StateEventArgs((int)States.Start), StartState, onStartAsync));

      //
      // Transitions ViewWorkTicketState
      //
      // Orderlist
      Transitions.Add(new Transition(ViewWorkTicketState, new StateEventArgs((int)States.OrderList), OrderListState, onOrderListFromWorkticket));
      // Cancel openOrder
      Transitions.Add(new AsyncTransition(ViewWorkTicketState, new StateEventArgs((int)States.Start), StartState, onStartAsync));
      //
      // return Initial State
      //
      return InitializedState;
    }

    /// <summary>
    ///   This method is called by the portal to finally destroy it
    /// </summary>
    /// <param name="closeForced">true, If user closes the portal by closing dock</param>
    /// <returns>True, if the portal can be destroyed</returns>
    public override async Task<RequestToDestroyResponse> RequestToDestroyAsync(bool closeForced, bool disconnectFromServer)
    {
      // With closeForced, active uploads are cancelled, the show-order button is enabled again,
      // the portal is closed, and ForceDestroy is returned. Otherwise an order not yet in the cart
      // gives CloseDenied, which takes precedence over running uploads. Running uploads give
      // UploadsRunning, and anything else gives ConfirmDestroy. disconnectFromServer is used only
      // on the forced path.
      var result = RequestToDestroyResponse.ConfirmDestroy;
      if (closeForced)
      {
        // The portal was closed over the close-button of the dock-panel -> Forced
        List<OrderUploadInfo> activeUploads = RuntimeData.OrderUploadInfoDictionary.Values.Where(ui => ui.UploadState == Domain.Model.Enum.FileState.Uploading).ToList();

        // Sollten DeliveryData geladen werden, werden diese abgebrochen
        if (activeUploads.Count > 0)
        {
          // Only entries whose UploadState is Uploading are cancelled; finished or failed uploads
          // are left in the dictionary.
          cancelUploads(activeUploads);
        }
        // Order button must be enabled
        await portalManagerHub.CallEnableShowOrderAsync(true);
        // The hub closes the portal before the response is returned, so the caller receives
        // ForceDestroy after the close has already been requested.
        await portalManagerHub.CallClosePortalAsync(disconnectFromServer);
        result = RequestToDestroyResponse.ForceDestroy;
      }
      else if (RuntimeData.CurrentOrder != null && RuntimeData.CurrentOrder.State == OrderState.NotInCart)
      {
        result = RequestToDestroyResponse.CloseDenied;
      }
      else if (RuntimeData.OrderUploadInfoDictionary.Values.Count(ui => ui.UploadState==Domain.Model.Enum.FileState.Uploading)>0)
      {
        result = RequestToDestroyResponse.UploadsRunning;
      }
      return result;
    }

    /// <summary>
    /// Handles only CancelOrderRequest itself; every other request goes to the base class.
    /// RuntimeData.CurrentOrder must be non-null here, because its State is read directly.
    /// </summary>
    public override async Task HandleStateMachineActionRequestAsync(StateMachineActionRequest actionRequest, object arg = null)
    {
      switch (actionRequest)
      {
        case StateMachineActionRequest.CancelOrderRequest:
          // Check, ob Uploads laufen
          bool cancelOrder = true;
          // The list of active uploads is taken once, before any dialog, and that same list is
          // cancelled later.
          List<OrderUploadInfo> activeUploads = RuntimeData.OrderUploadInfoDictionary.Values.Where(uploadInfo => uploadInfo.UploadState == Domain.Model.Enum.FileState.Uploading).ToList();

          // An order not yet in the cart needs confirmation to be aborted. A yes answer marks the
          // exit and sets the order status to Cancel, and running uploads are cancelled without a
          // separate question.
          if (RuntimeData.CurrentOrder.State == OrderState.NotInCart)
          {
            if (MessageHandler.ShowYesNoMessageBox(PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.SirCEREC),
                                                   PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.OrderCancelForAbort)))
            {
              exitRequested = true;
              portalManagerHub.CallChangeOrderStatus(OrderStatus.Cancel);
            }
            else
            {
              cancelOrder = false;
            }
          }
          else if (activeUploads.Count > 0)
          {
            // Asked only for orders already in the cart that still have uploads running. No means
            // nothing is cancelled and the state stays unchanged.
            cancelOrder = MessageHandler.ShowYesNoMessageBox(string.Empty, PortalClientResourceManager.Instance.GetResourceString(SiEStringResource.ClientAbortRequestedBecauseUploadIsRunning));
          }

          if (cancelOrder)
          {
            // Also called when no upload is running, in which case the list is empty.
            cancelUploads(activeUploads);
            await GoToStateExitAsync();
          }
          break;
        default:
          await base.HandleStateMachineActionRequestAsync(actionRequest, arg);
          break;
      }
    }

    /// <summary>
    /// GoToRestorationData picks its target by comparing ActiveState with state names as strings.
    /// From EditOrderDataState, pending changes are handled before moving to edit restoration data.
    /// From CreateOrderDataState it goes to create restoration data, and from CheckOrderState to
    /// check order. In any other state it only shows and hides the indicator.
    /// </summary>
    public override async Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction)
    {
      try
      {
        switch (itemFunction)
        {
          case SiEPortalStepMenuItemFunction.GoToRestorationData:
            showWaitingIndicator();
            if (ActiveState.ToString().Equals(EditOrderDataState.ToString()))
            {
              // Pending edits in the order data view are handled before the state changes, so they
              // are not lost on the way to the restoration data.
              await orderDataViewModel.HandlePossibleChangesOnExitAsync();
              await GoToStateEditRestorationDataAsync(RuntimeData.CurrentOrder);
            }
            else if (ActiveState.ToString().Equals(CreateOrderDataState.ToString()))
            {
              await GoToStateCreateRestorationDataAsync(RuntimeData.CurrentOrder);
            }
            else if (ActiveState.ToString().Equals(CheckOrderState.ToString()))
            {
              await GoToStateCheckOrderAsync(RuntimeData.CurrentOrder);
            }
            hideWaitingIndicator();

            break;
          default:
            await base.DoStepMenuItemFunctionAsync(itemFunction);
            break;
        }
      }
      catch (KeyNotFoundException)
      {
        MessageHandler.LogInfo("wrong Transition called");
      }
    }

    /// <summary>
    /// Not supported by this manager: it logs a warning and returns an already completed task.
    /// </summary>
    public override Task Preview3DModelStatusChangedAsync(ModelStatus status)
    {
      MessageHandler.LogWarn("Preview3DModelStatusChanged not valid in this context");
      return Task.FromResult<object>(null);
    }

    /// <summary>
    /// Same pattern: it logs a warning and completes at once without changing the show-order flag.
    /// </summary>
    public override Task SetShowOrderFlagAsync(bool showOrderEnabled)
    {
      MessageHandler.LogWarn("SetShowOrderFlag not valid in this context");
      return Task.FromResult<object>(null);
    }

    /// <summary>
    /// Ignored here apart from a warning in the log.
    /// </summary>
    public override void CaseStatusChanged(CaseStatus status)
    {
      MessageHandler.LogWarn("CaseStatusChanged not valid in this context");
    }

    /// <summary>
    /// Ignored here apart from a warning in the log.
    /// </summary>
    public override void OrderStatusChanged(OrderStatus status)
    {
      MessageHandler.LogWarn("OrderStatusChanged not valid in this context");
    }

    /// <summary>
    /// Forces ActiveState to StartState so that the StartState to CheckOrder transition always
    /// applies, whichever state the machine was in before. Any exception while moving there is
    /// logged and reported as false.
    /// </summary>
    public override async Task<bool> OpenOrderAsync(Order order)
    {
      MessageHandler.LogDebug("OpenOrderAsync called");
      try
      {
        // Always Open order from Start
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
    /// Adding new orders is not supported here; the method logs a warning and always returns false.
    /// </summary>
    public override Task<bool> AddNewOrderAsync(Order order)
    {
      MessageHandler.LogWarn("AddNewOrder not specified in CerecOrderStatesManager");
      return Task.FromResult(false);
    }

    #endregion
  }
}
