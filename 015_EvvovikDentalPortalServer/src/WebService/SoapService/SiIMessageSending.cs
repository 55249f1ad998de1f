namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    /// <summary>
    /// Service contract for chat messages
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute(SessionMode = System.ServiceModel.SessionMode.Required,
                                                   CallbackContract = typeof(SiIMessageCallback))]
    public interface SiIMessageSending
    {
        /// <summary>
        /// WCF endpoint for sending a chat message
        /// </summary>
        /// <param name="sessionId">unique session id for user with a dental customer account</param>
        /// <param name="message">Chat message</param>
        /// <param name="clientIdentificationId">id of the sending client</param>
        /// <returns>wsSendMessageResult</returns>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsSendMessageResult SendMessage(System.Guid sessionId,
                                                                             Evvovik.DentalPortal.Server.Interface.wsChatMessage
                                                                                   message,
                                                                             System.Guid clientIdentificationId);

        /// <summary>
        /// WCF endpoint for login
        /// </summary>
        /// <param name="sessionId">unique session id for user with a dental customer account</param>
        /// <returns>wsSubscribeResult</returns>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsSubscribeResult Subscribe(System.Guid sessionId);

        /// <summary>
        /// WCF endpoint for logoff
        /// </summary>
        /// <param name="sessionId">unique session id for user with a dental customer account</param>
        /// <param name="clientId">id of the client which sends the requests to the session</param>
        /// <returns>wsUnsubscriptionResult</returns>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsUnsubscriptionResult Unsubscribe(System.Guid sessionId,
                                                                                System.Guid clientId);

        /// <summary>
        /// WCF endpoint for changing the state of a customer
        /// </summary>
        /// <param name="sessionId">unique session id for user with a dental customer account</param>
        /// <param name="onlineState">new online state</param>
        /// <returns>wsSetOnlineStateResult</returns>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsSetOnlineStateResult SetOnlineState(System.Guid sessionId,
                                                                                   Evvovik.DentalPortal.Server.Interface.wsOnlineStates
                                                                                         onlineState);

        /// <summary>
        /// WCF endpoint for sending a file message
        /// </summary>
        /// <param name="messageId">id of the message</param>
        /// <param name="sessionId">unique session id for user with a dental customer account</param>
        /// <param name="clientIdentificationId">id of the client which sends the requests to the session</param>
        /// <returns>wsSendMessageResult</returns>
        [System.ServiceModel.OperationContractAttribute()]
        Evvovik.DentalPortal.Server.Interface.wsSendMessageResult SendFileMessage(System.Guid messageId,
                                                                                 System.Guid sessionId,
                                                                                 System.Guid clientIdentificationId);
    }
}
