/*
 * Runs a small user-context state machine in which a login event performs a workstation login
 * followed by a user login, and starting the manager pushes the user's favourite-labs profile to
 * the portal hub. The profile comes from the order service while a user is logged in, is stored in
 * the user-scoped portal config string "FavoriteLabs", and is read back from that string when the
 * server gives no usable answer. IsUserLoggedIn is set by a successful login and cleared by a
 * disconnecting destroy, and it decides which source sendLabProfile tries first. Order, step-menu
 * and status operations only log a warning here.
 */
using Microsoft.Practices.Unity;
using Newtonsoft.Json;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Enum.MessageBoxEnums;
using Evvovik.PortalClient.Domain.Model.Nova;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.PortalClientResourceManager;
using Evvovik.PortalClient.Domain.RuntimeData;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Evvovik.PortalClient.InfrastructureService
{
  /// <summary>
  /// State manager for the user context; its transition table has only login and back events, so
  /// most order-related overrides are inert.
  /// </summary>
  internal class UserContextStatesManager : StatesManager
  {
    public UserContextStatesManager( IRuntimeData runtimeData, IMessageHandler messageHandler, IPortalClientData portalClientData, IUnityContainer container, IPortalManagerHub portalManagerHub )
      : base( runtimeData, messageHandler, portalClientData, container, portalManagerHub )
    { }

    /// <summary>
    /// Handler for EV_LOGIN from InitializedState or StartState. The user login runs only after the
    /// workstation login reports OK, and only a user login reporting OK marks the user as logged
    /// in.
    /// </summary>
    protected virtual async Task onLoginAsync( object sender, StateEventArgs eventArgs )
    {
      // Resolved lazily on the first login and then reused for later logins.
      if ( authenticationData == null )
      {
        authenticationData = Container.Resolve<IAuthenticationData>();
      }

      // Pre-built so that a thrown workstation login still leaves a non-null result for the status
      // check below.
      WorkstationLoginResult wsLoginResult = new WorkstationLoginResult();
      try
      {
        wsLoginResult = await authenticationData.WorkstationLoginPortalClientAsync( false );
      }
      catch ( Exception ex )
      {
        MessageHandler.HandleException( ex, false, PortalMessageBoxType.OKButtons, SiEStringResource.SAPflowInformationHeader, SiEStringResource.DbNotAccessibleOnWorkstationLogin, SiEStringResource.SDMflowClose, true, true, LogType.All, "", false, false, "", "onLoginAsync", "C:\\BuildAgent\\work\\20c96cfed8a4403c\\InfrastructureService\\UserContextStatesManager.cs", 65 );
      }

      if ( wsLoginResult.Status == WorkstationLoginResultCode.OK )
      {
        UserLoginResult userLoginResult = new UserLoginResult();
        try
        {
          userLoginResult = await authenticationData.CryptedUserLoginAsync( loginViewModel.Username, loginViewModel.Password, RuntimeData.ClientType, true );
          if ( userLoginResult.Status == UserLoginResultCode.OK )
          {
            IsUserLoggedIn = true;
            // Not awaited, because it is async void, so the favourites are fetched and stored
            // while login finishes; its own failures are logged inside it and never reach the
            // catch below.
            setLabProfileJsonInRegistry();
            // Remembered for checkLoggedInUserRole; it is only updated on a successful user login.
            lastLoggedInUserRole = userLoginResult.UserRole;

            messageCenter = Container.Resolve<IMessageCenter>();
          }
        }
        catch ( Exception ex )
        {
          MessageHandler.HandleException( ex, false, PortalMessageBoxType.OKButtons, SiEStringResource.SAPflowInformationHeader, SiEStringResource.UserLoginPortalClientCallErrorText, SiEStringResource.SDMflowClose, true, true, LogType.All, "", false, false, "", "onLoginAsync", "C:\\BuildAgent\\work\\20c96cfed8a4403c\\InfrastructureService\\UserContextStatesManager.cs", 86 );
        }
      }
      else
      {
        // A failed workstation login is only logged, and IsUserLoggedIn keeps whatever value it
        // already had.
        MessageHandler.LogWarnFormat( "WorkstationLogin in UserContextStatesManager failed, result: {0}", new object[] { wsLoginResult.Status.ToString() }, null, "onLoginAsync", "C:\\BuildAgent\\work\\20c96cfed8a4403c\\InfrastructureService\\UserContextStatesManager.cs", 92 );
      }
    }

    /// <summary>
    /// Sends exactly one user-context message to the hub. For example, a logged-in user whose
    /// server call returns NODATA gets DataJson "[]" with ProfileNoFavoritesUserLoggedIn, while an
    /// OK result sends the mapped receivers with ProfileFromServerSent.
    /// </summary>
    protected virtual async Task sendLabProfile()
    {
      SiCommonPortalInterface.LanreLixPortalUserContextData lanreLixPortalUserContextData = new SiCommonPortalInterface.LanreLixPortalUserContextData();
      bool usedDataFromServer = false;
      UserContextMessage userContextMessage = UserContextMessage.UserContextUnknown;

      if ( IsUserLoggedIn )
      {
        IOrderData orderData = Container.Resolve<IOrderData>();
        GetFavoriteReceiversSelectListResult getFavoriteReceiversSelectListResult = await orderData.GetFavoriteReceiversSelectListAsync();
        GetFavoriteLabsResultCode status = getFavoriteReceiversSelectListResult.Status;
        // Any status other than OK or NODATA leaves usedDataFromServer false, so the stored config
        // string is used instead.
        switch ( status )
        {
          case GetFavoriteLabsResultCode.OK:
            List<Company> receiverList = getFavoriteReceiversSelectListResult.ReceiverList;
            string text = JsonConvert.SerializeObject( AutoMapperWrapper.Mapper.Map<List<Company>, List<FavoriteReceiversJso>>( receiverList ) );
            lanreLixPortalUserContextData.DataJson = text;
            // The same JSON is stored as the user's "FavoriteLabs" config string, which the
            // fallback path below reads back later.
            portalManagerHub.CallSetPortalConfigString( ConfigScope.User, "FavoriteLabs", text );
            usedDataFromServer = true;
            userContextMessage = UserContextMessage.ProfileFromServerSent;
            break;
          case GetFavoriteLabsResultCode.NODATA:
            // NODATA sends an empty list but leaves the stored config string unchanged.
            lanreLixPortalUserContextData.DataJson = JsonConvert.SerializeObject( new List<FavoriteReceiversJso>() );
            usedDataFromServer = true;
            userContextMessage = UserContextMessage.ProfileNoFavoritesUserLoggedIn;
            break;
        }
      }

      if ( !usedDataFromServer )
      {
        // The empty default means a missing key takes the else branch, just like an empty stored
        // value.
        string text2 = portalManagerHub.CallGetPortalConfigString( ConfigScope.User, "FavoriteLabs", "" );
        if ( !string.IsNullOrEmpty( text2 ) )
        {
          lanreLixPortalUserContextData.DataJson = text2;
          userContextMessage = UserContextMessage.ProfileFromRegistrySent;
        }
        else
        {
          // This message is also sent when no user is logged in at all.
          lanreLixPortalUserContextData.DataJson = JsonConvert.SerializeObject( new List<FavoriteReceiversJso>() );
          userContextMessage = UserContextMessage.ProfileNoFavoritesUserLoggedIn;
        }
      }

      portalManagerHub.CallSetUserContextData( userContextMessage, lanreLixPortalUserContextData );
    }

    /// <summary>
    /// After login this context has no further state to move to, so a completed task is returned.
    /// </summary>
    protected override Task goToFirstStateAfterLoginAsync()
    {
      return Task.FromResult<object>( null );
    }

    protected override bool checkLoggedInUserRole( UserRole userRole )
    {
      // Before any successful login the field holds default(UserRole), and a disconnecting destroy
      // does not reset it.
      return userRole == lastLoggedInUserRole;
    }

    /// <summary>
    /// Being async void, callers cannot await it or observe its failures, which is why every
    /// exception is caught and logged here. A non-OK status returns without touching the stored
    /// value.
    /// </summary>
    protected virtual async void setLabProfileJsonInRegistry()
    {
      try
      {
        IOrderData orderData = Container.Resolve<IOrderData>();
        GetFavoriteReceiversSelectListResult getFavoriteReceiversSelectListResult = await orderData.GetFavoriteReceiversSelectListAsync();
        // Like sendLabProfile, this stores the mapped ReceiverList only on OK.
        if ( getFavoriteReceiversSelectListResult.Status != GetFavoriteLabsResultCode.OK )
        {
          return;
        }
        string text = JsonConvert.SerializeObject( AutoMapperWrapper.Mapper.Map<IList<Company>, IList<FavoriteReceiversJso>>( getFavoriteReceiversSelectListResult.ReceiverList ) );
        portalManagerHub.CallSetPortalConfigString( ConfigScope.User, "FavoriteLabs", text );
      }
      catch ( Exception ex )
      {
        MessageHandler.LogWarnFormat( "setLabProfileJsonInRegistry in UserContextStatesManager failed: {0}", new object[] { ex.Message }, null, "setLabProfileJsonInRegistry", "C:\\BuildAgent\\work\\20c96cfed8a4403c\\InfrastructureService\\UserContextStatesManager.cs", 165 );
      }
    }

    /// <summary>
    /// The flag is cleared before the logout is awaited, so sendLabProfile takes the config-string
    /// fallback from then on. Without disconnectFromServer, the login state is kept.
    /// </summary>
    public async override Task<RequestToDestroyResponse> RequestToDestroyAsync( bool closeForced, bool disconnectFromServer )
    {
      if ( disconnectFromServer )
      {
        IsUserLoggedIn = false;
        await DoWorkstationLogout();
      }

      // The response depends only on closeForced.
      return closeForced ? RequestToDestroyResponse.ForcedApplicationClose : RequestToDestroyResponse.BackToStepworkflow;
    }

    public override Task HandleStateMachineActionRequestAsync( StateMachineActionRequest actionRequest, object arg = null )
    {
      // Action requests are not handled in this context; a completed task is returned so callers
      // can still await it.
      MessageHandler.LogWarn( "HandleStateMachineActionRequestAsync not valid in this context", null, "HandleStateMachineActionRequestAsync", "C:\\BuildAgent\\work\\20c96cfed8a4403c\\InfrastructureService\\UserContextStatesManager.cs", 193 );
      return Task.FromResult<object>( null );
    }

    /// <summary>
    /// Clearing first keeps repeated builds from adding duplicate transitions.
    /// </summary>
    public override State BuildTransitionsTable()
    {
      Transitions.Clear();
      Transitions.Add( new AsyncTransition( InitializedState, new StateEventArgs( StateEvent.EV_LOGIN ), LoginState, onLoginAsync ) );
      Transitions.Add( new AsyncTransition( StartState, new StateEventArgs( StateEvent.EV_LOGIN ), LoginState, onLoginAsync ) );
      // Both back transitions lead to StartState with a no-op handler, so a later EV_LOGIN from
      // there runs onLoginAsync again.
      Transitions.Add( new AsyncTransition( InitializedState, new StateEventArgs( StateEvent.EV_BACK ), StartState, ( object sender, StateEventArgs eventArgs ) => Task.CompletedTask ) );
      Transitions.Add( new AsyncTransition( LoginState, new StateEventArgs( StateEvent.EV_BACK ), StartState, ( object sender, StateEventArgs eventArgs ) => Task.CompletedTask ) );
      // InitializedState is returned as the state the machine begins in.
      return InitializedState;
    }

    /// <summary>
    /// The login data, order and extra information are ignored; starting only publishes the lab
    /// profile and always reports success.
    /// </summary>
    public async override Task<bool> StartAsync( LoginData loginData, Order order, object additionalInformation )
    {
      await sendLabProfile();
      return true;
    }

    public override Task<bool> OpenOrderAsync( Order order )
    {
      MessageHandler.LogWarn( "OpenOrderAsync not valid in this context", null, "OpenOrderAsync", "C:\\BuildAgent\\work\\20c96cfed8a4403c\\InfrastructureService\\UserContextStatesManager.cs", 219 );
      // Order operations are not supported here, so false is returned after the warning.
      return Task.FromResult( false );
    }

    public override Task SetShowOrderFlagAsync( bool showOrderEnabled )
    {
      MessageHandler.LogWarn( "SetShowOrderFlagAsync not valid in this context", null, "SetShowOrderFlagAsync", "C:\\BuildAgent\\work\\20c96cfed8a4403c\\InfrastructureService\\UserContextStatesManager.cs", 225 );
      return Task.FromResult<object>( null );
    }

    public override Task<bool> AddNewOrderAsync( Order order )
    {
      MessageHandler.LogWarn( "AddNewOrderAsync not valid in this context", null, "AddNewOrderAsync", "C:\\BuildAgent\\work\\20c96cfed8a4403c\\InfrastructureService\\UserContextStatesManager.cs", 231 );
      return Task.FromResult( false );
    }

    public override Task DoStepMenuItemFunctionAsync( SiCommonPortalInterface.SiEPortalStepMenuItemFunction itemFunction )
    {
      MessageHandler.LogWarn( "DoStepMenuItemFunctionAsync not valid in this context", null, "DoStepMenuItemFunctionAsync", "C:\\BuildAgent\\work\\20c96cfed8a4403c\\InfrastructureService\\UserContextStatesManager.cs", 237 );
      return Task.FromResult<object>( null );
    }

    public override Task Preview3DModelStatusChangedAsync( ModelStatus status )
    {
      MessageHandler.LogWarn( "Preview3DModelStatusChanged not valid in this context", null, "Preview3DModelStatusChangedAsync", "C:\\BuildAgent\\work\\20c96cfed8a4403c\\InfrastructureService\\UserContextStatesManager.cs", 243 );
      return Task.FromResult<object>( null );
    }

    public override void OrderStatusChanged( OrderStatus status )
    {
      MessageHandler.LogWarn( "OrderStatusChanged not valid in this context", null, "OrderStatusChanged", "C:\\BuildAgent\\work\\20c96cfed8a4403c\\InfrastructureService\\UserContextStatesManager.cs", 249 );
    }

    public override void CaseStatusChanged( CaseStatus status )
    {
      MessageHandler.LogWarn( "CaseStatusChanged not valid in this context", null, "CaseStatusChanged", "C:\\BuildAgent\\work\\20c96cfed8a4403c\\InfrastructureService\\UserContextStatesManager.cs", 254 );
    }

    /// <summary>
    /// Role from the most recent successful user login, compared in checkLoggedInUserRole.
    /// </summary>
    private UserRole lastLoggedInUserRole;
  }
}
