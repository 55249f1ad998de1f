namespace Evvovik.PortalClient.Domain.StateMachine
{
    /// <summary>
    /// Values are not numbered explicitly, so each takes its position. Inserting a member mid-list
    /// renumbers every later member wherever values are stored or compared as integers.
    /// </summary>
    public enum StateMachineActionRequest
    {
        /// <summary>
        /// First member, so default(StateMachineActionRequest) is None.
        /// </summary>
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
        ShowWorkticketRequested,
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
        CancelUpload,
        ContractorOrderList,
        // Added by StateMachineActionRequest.2.cs (the order-model flow); appended so the numbers above stay.
        OrderModelRequested,
        OrderModelCanceled,
        OrderModelOrdered
    }
}
