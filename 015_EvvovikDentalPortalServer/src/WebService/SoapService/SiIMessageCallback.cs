namespace Evvovik.DentalPortal.Server.WebService.SoapService
{
    /// <summary>
    /// Callback contract for chat messages
    /// </summary>
    [System.ServiceModel.ServiceContractAttribute()]
    public interface SiIMessageCallback
    {
        /// <summary>
        ///  Notification to all clients that a new message was received
        /// </summary>
        /// <param name="messageId">Id of the message</param>
        [System.ServiceModel.OperationContractAttribute(IsOneWay = true)]
        void OnMessageReceived(System.Guid messageId);

        /// <summary>
        /// Notification to all clients that the state of a user has changed
        /// </summary>
        /// <param name="userId">Id of the user</param>
        /// <param name="onlineState">Online state</param>
        [System.ServiceModel.OperationContractAttribute(IsOneWay = true)]
        void OnOnlineStateChanged(System.Guid userId,
                                  Evvovik.DentalPortal.Server.Interface.wsOnlineStates onlineState);

        /// <summary>
        /// Notification to all clients that the current order has changed
        /// </summary>
        /// <param name="order">Current order</param>
        [System.ServiceModel.OperationContractAttribute(IsOneWay = true)]
        void OnCurrentOrderChanged(Evvovik.DentalPortal.Server.Interface.wsOrder order);

        /// <summary>
        /// Notification to all clients that a File was sent
        /// </summary>
        /// <param name="file">File</param>
        /// <param name="messageId">Id of the message</param>
        [System.ServiceModel.OperationContractAttribute(IsOneWay = true)]
        void OnFileMessageSent(Evvovik.DentalPortal.Server.Interface.wsFile file,
                               System.Guid messageId);

        /// <summary>
        /// Notification to own client that a user has changed own state
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(IsOneWay = true)]
        void OnOwnStateChanged();

        /// <summary>
        /// Notification to all clients that a new order was created
        /// </summary>
        /// <param name="order">Order which was created</param>
        [System.ServiceModel.OperationContractAttribute(IsOneWay = true)]
        void OnNewOrderCreated(Evvovik.DentalPortal.Server.Interface.wsOrder order);

        /// <summary>
        /// Notification to a client that the favorite lab list has changed
        /// </summary>
        /// <param name="addedLabIds">Favorite list</param>
        [System.ServiceModel.OperationContractAttribute(IsOneWay = true)]
        void OnFavoriteLabListChanged(System.Collections.Generic.List<System.Guid> addedLabIds);

        /// <summary>
        /// Notification to own client that a customer account was updated
        /// </summary>
        [System.ServiceModel.OperationContractAttribute(IsOneWay = true)]
        void OnCustomerAccountUpdated();

        /// <summary>
        /// Notification to all Lab users that a customer is being online
        /// </summary>
        /// <param name="customerId">Id of the customer</param>
        /// <param name="onlineState">Online state</param>
        [System.ServiceModel.OperationContractAttribute(IsOneWay = true)]
        void OnCustomerOnlineStateChanged(System.Guid customerId,
                                          Evvovik.DentalPortal.Server.Interface.wsOnlineStates onlineState);
    }
}
