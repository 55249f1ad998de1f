/*
 * Lists the state machine states. Values run from 0 to 7 and then jump to explicit numbers, so 8,
 * 10, 13 and 15 name no state.
 */
namespace Evvovik.PortalClient.Domain.StateMachine
{
  public enum States
  {
    Initialized,
    Start,
    Login,
    EditRestorationData,
    CreateRestorationData,
    AddToCart,
    SubmitCart,
    OrderList,
    CheckOrder = 9,
    OrderModel = 11,
    EditOrderData = 12,
    CreateOrderData = 14,
    ViewWorkTicket = 16,
    CheckImpression = 17,
    AcceptOrder = 18,
    OpenDentalCaseFile = 19,
    ChatOverview = 20,
    Exit = 21,
    /// <summary>
    /// None is 22, not 0, so default(States) is Initialized.
    /// </summary>
    None = 22
  }
}
