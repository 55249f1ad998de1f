namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    /// <summary>
    /// Service contract for chat messages
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(SessionMode = System.ServiceModel.SessionMode.Required,
                                                   CallbackContract = typeof(SiIMessageCallback), Name = "SiIMessageSending")
    ]
    public interface SiIMessageSendingAsync
    {
        /// <summary>
        /// WCF endpoint for sending a chat message
        /// </summary>
        /// <param name="sessionId">Unique session id for user with a dental customer account</param>
        /// <param name="message">Chat message</param>
        /// <param name="clientIdentificationId">Id of the sending client</param>
        /// <returns>wsSendMessageResult</returns>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSendMessageResult>
            SendMessageAsync(System.Guid sessionId,
                             Evvovik.DentalPortal.Server.Interface.wsChatMessage message,
                             System.Guid clientIdentificationId);

        /// <summary>
        /// WCF endpoint for login
        /// </summary>
        /// <param name="sessionId">unique session id for user with a dental customer account</param>
        /// <returns>wsSubscribeResult</returns>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSubscribeResult>
            SubscribeAsync(System.Guid sessionId);

        /// <summary>
        /// WCF endpoint for logoff
        /// </summary>
        /// <param name="sessionId">unique session id for user with a dental customer account</param>
        /// <param name="clientId">id of the client which sends the requests to the session</param>
        /// <returns>wsUnsubscriptionResult</returns>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUnsubscriptionResult>
            UnsubscribeAsync(System.Guid sessionId,
                             System.Guid clientId);

        /// <summary>
        /// WCF endpoint for changing the state of a Customer
        /// </summary>
        /// <param name="sessionId">Unique session id for user with a dental customer account</param>
        /// <param name="onlineState">New online state</param>
        /// <returns>wsSetOnlineStateResult</returns>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSetOnlineStateResult>
            SetOnlineStateAsync(System.Guid sessionId,
                                Evvovik.DentalPortal.Server.Interface.wsOnlineStates onlineState);

        /// <summary>
        /// WCF endpoint for sending a file message
        /// </summary>
        /// <param name="messageId">Id of the message</param>
        /// <param name="sessionId">Unique session id for user with a dental customer account</param>
        /// <param name="clientIdentificationId">Id of the client which sends the requests to the session</param>
        /// <returns>wsSendMessageResult</returns>
        [System.ServiceModel.OperationContractAttribute()]
        System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSendMessageResult>
            SendFileMessageAsync(System.Guid messageId,
                                 System.Guid sessionId,
                                 System.Guid clientIdentificationId);
    }
}
