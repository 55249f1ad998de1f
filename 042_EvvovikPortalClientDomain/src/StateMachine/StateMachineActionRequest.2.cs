/*
 * Lists the action requests for the state machine. None is the first member, so its value is 0 and
 * it is also the default of an unassigned field or a default(StateMachineActionRequest).
 */
namespace Evvovik.PortalClient.Domain.StateMachine
{
  public enum StateMachineActionRequest
  {
    None,
    HandleLoginSuccessful,
    ExitRequested,
    LoginRequested,
    LogoutRequested,
    CloseRequested,
    CancelLoginRequested,
    EditOrderSelected,
    MinimizeChatRequested,
    CheckOrderSelected,
    EnableAddToCart,
    DisableAddToCart,
    SubmitCartRequested,
    OrderModelRequested,
    ShowWorkticketRequested,
    OrderModelCanceled,
    OrderModelOrdered,
    SubmitCartCanceled,
    SubmitCartSubmitted,
    OrderAccepted,
    OrderDeclined,
    OrderList,
    OrderDataRequested,
    CreateRestorationData,
    OpenOrderInChat,
    OpenOrderInClient,
    DentalCaseFileDownloaded,
    OpenDentalCaseFile,
    StartProgressIndicator,
    EndProgressIndicator,
    UpdateProgressIndicator,
    UpdateChatBadgeCount,
    EnableBackToOrderList,
    DisableBackToOrderList,
    EnableCheckRestorationData,
    DisableCheckRestorationData,
    EnableSubmitOrder,
    DisableSubmitOrder,
    /// <summary>
    /// Members have implicit values counting up from None, so CancelUpload is 38. Inserting a
    /// member anywhere but the end renumbers every later one.
    /// </summary>
    CancelUpload
  }
}
