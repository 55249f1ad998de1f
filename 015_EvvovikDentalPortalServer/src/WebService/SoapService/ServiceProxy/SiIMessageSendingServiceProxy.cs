namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{
    /// <summary>
    /// Service proxy for SiIMessageSending for chat
    /// </summary>
    public class SiIMessageSendingServiceProxy : System.ServiceModel.ClientBase<SiIMessageSending>,
                                                 SiIMessageSending
    {
        /// <summary>
        /// Constructor receiving a callback instance
        /// </summary>
        /// <param name="callbackInstance">Callback instance</param>
        public SiIMessageSendingServiceProxy(System.ServiceModel.InstanceContext callbackInstance) :
            base(callbackInstance)
        {
        }

        /// <summary>
        /// Constructor receiving a callback instance and the configuration name
        /// </summary>
        /// <param name="callbackInstance">Callback instance</param>
        /// <param name="endpointConfigurationName">Endpoint configuration name</param>
        public SiIMessageSendingServiceProxy(System.ServiceModel.InstanceContext callbackInstance,
                                             string endpointConfigurationName) : base(
            callbackInstance,
            endpointConfigurationName)
        {
        }

        /// <summary>
        /// Constructor receiving a callback instance, the configuration name and the remote address
        /// </summary>
        /// <param name="callbackInstance">Callback instance</param>
        /// <param name="endpointConfigurationName">Endpoint configuration name</param>
        /// <param name="remoteAddress">Url of the service endpoint</param>
        public SiIMessageSendingServiceProxy(System.ServiceModel.InstanceContext callbackInstance,
                                             string endpointConfigurationName,
                                             string remoteAddress) :
            base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Constructor receiving a callback instance, the configuration name and the remote address
        /// </summary>
        /// <param name="callbackInstance">Callback instance</param>
        /// <param name="endpointConfigurationName">Endpoint configuration name</param>
        /// <param name="remoteAddress">Url of the service endpoint</param>
        public SiIMessageSendingServiceProxy(System.ServiceModel.InstanceContext callbackInstance,
                                             string endpointConfigurationName,
                                             System.ServiceModel.EndpointAddress remoteAddress) :
            base(callbackInstance, endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// Constructor receiving a callback instance, the service binding and an endpoint address
        /// </summary>
        /// <param name="callbackInstance">Callback instance</param>
        /// <param name="binding">Service binding</param>
        /// <param name="remoteAddress">Remote address where the service can be found</param>
        public SiIMessageSendingServiceProxy(System.ServiceModel.InstanceContext callbackInstance,
                                             System.ServiceModel.Channels.Binding binding,
                                             System.ServiceModel.EndpointAddress remoteAddress) :
            base(callbackInstance, binding, remoteAddress)
        {
        }

        /// <summary>
        /// Blocks the calling thread until the service replies, since the operation is not one-way.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsSendMessageResult SendMessage(
            System.Guid sessionId,
            Evvovik.DentalPortal.Server.Interface.wsChatMessage message,
            System.Guid clientIdentificationId)
        {
            // Channel is a duplex channel built from the InstanceContext passed to the
            // constructor. The contract requires a session, so the binding must support one.
            return base.Channel.SendMessage(sessionId, message, clientIdentificationId);
        }

        public Evvovik.DentalPortal.Server.Interface.wsSubscribeResult Subscribe(System.Guid sessionId)
        {
            // If the channel is not open yet, this call opens it and starts the session used by
            // every later call on this proxy.
            return base.Channel.Subscribe(sessionId);
        }

        public Evvovik.DentalPortal.Server.Interface.wsUnsubscriptionResult Unsubscribe(
            System.Guid sessionId,
            System.Guid clientId)
        {
            // sessionId and clientId are both Guids, and the compiler accepts them in either
            // order, so keep the contract order.
            return base.Channel.Unsubscribe(sessionId, clientId);
        }

        public Evvovik.DentalPortal.Server.Interface.wsSetOnlineStateResult SetOnlineState(
            System.Guid sessionId,
            Evvovik.DentalPortal.Server.Interface.wsOnlineStates onlineState)
        {
            return base.Channel.SetOnlineState(sessionId, onlineState);
        }

        /// <summary>
        /// The parameter order differs from SendMessage: messageId comes first, then sessionId.
        /// With three Guids in a row, the compiler cannot catch a mix-up.
        /// </summary>
        public Evvovik.DentalPortal.Server.Interface.wsSendMessageResult SendFileMessage(
            System.Guid messageId,
            System.Guid sessionId,
            System.Guid clientIdentificationId)
        {
            // After a fault, this channel rejects further calls, so dispose of the proxy and
            // create another.
            return base.Channel.SendFileMessage(messageId, sessionId, clientIdentificationId);
        }
    }
}
