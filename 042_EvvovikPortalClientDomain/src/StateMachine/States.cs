/*
 * Lists the portal client's states with explicit numbers. The values have gaps and do not follow
 * declaration order: ChatOverview is 20 but is listed after ContractorOrderList, which is 23. An
 * uninitialized States value is Initialized (0), not None.
 */
namespace Evvovik.PortalClient.Domain.StateMachine
{
    public enum States
    {
        Initialized = 0,
        Start = 1,
        Login = 2,
        EditRestorationData = 3,
        CreateRestorationData = 4,
        AddToCart = 5,
        SubmitCart = 6,
        OrderList = 7,
        CheckOrder = 9,
        OrderModel = 11, // from States.2.cs (the order-model flow)
        EditOrderData = 12,
        CreateOrderData = 14,
        ViewWorkTicket = 16,
        CheckImpression = 17,
        AcceptOrder = 18,
        OpenDentalCaseFile = 19,
        ContractorOrderList = 23,
        ChatOverview = 20,
        Exit = 21,
        None = 22,
        // named by the portal client's states managers (043)
        WaitingForUserInput = 24,
    }
}
