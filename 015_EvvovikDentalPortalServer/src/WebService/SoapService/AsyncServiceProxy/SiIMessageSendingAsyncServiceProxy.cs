namespace Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy
{
    /// <summary>
    /// Asynchronous service proxy for SiIMessageSending for chat
    /// </summary>
    public class SiIMessageSendingAsyncServiceProxy : System.ServiceModel.ClientBase<SiIMessageSendingAsync>, SiIMessageSendingAsync
    {
        /// <summary>
        /// Constructor receiving a callback instance
        /// </summary>
        /// <param name="callbackInstance">Callback instance</param>
        public SiIMessageSendingAsyncServiceProxy(System.ServiceModel.InstanceContext callbackInstance) :
            base(callbackInstance)
        {
        }

        /// <summary>
        /// Constructor receiving a callback instance and the configuration name
        /// </summary>
        /// <param name="callbackInstance">Callback instance</param>
        /// <param name="endpointConfigurationName">Endpoint configuration name</param>
        public SiIMessageSendingAsyncServiceProxy(System.ServiceModel.InstanceContext callbackInstance,
                                                  string endpointConfigurationName) :
            base(callbackInstance, endpointConfigurationName)
        {
        }

        /// <summary>
        /// Constructor receiving a callback instance, the configuration name and the remote address
        /// </summary>
        /// <param name="callbackInstance">Callback instance</param>
        /// <param name="endpointConfigurationName">Endpoint configuration name</param>
        /// <param name="remoteAddress">Url of the service endpoint</param>
        public SiIMessageSendingAsyncServiceProxy(System.ServiceModel.InstanceContext callbackInstance,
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
        public SiIMessageSendingAsyncServiceProxy(System.ServiceModel.InstanceContext callbackInstance,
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
        public SiIMessageSendingAsyncServiceProxy(System.ServiceModel.InstanceContext callbackInstance,
                                                  System.ServiceModel.Channels.Binding binding,
                                                  System.ServiceModel.EndpointAddress remoteAddress) :
            base(callbackInstance, binding, remoteAddress)
        {
        }

        /// <summary>
        /// The Async suffix must stay. WCF drops it to get the operation name, so with the
        /// contract's Name this call reaches the same SendMessage operation as the synchronous
        /// proxy.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSendMessageResult>
            SendMessageAsync(System.Guid sessionId,
                             Evvovik.DentalPortal.Server.Interface.wsChatMessage message,
                             System.Guid clientIdentificationId)
        {
            // The task completes when the reply arrives. Server notifications come separately,
            // over the same duplex session, to the object held by the InstanceContext.
            return Channel.SendMessageAsync(sessionId, message, clientIdentificationId);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSubscribeResult>
            SubscribeAsync(System.Guid sessionId)
        {
            // If the channel is not yet open, the first call made through Channel opens it. Every
            // later call on this proxy then shares that session.
            return Channel.SubscribeAsync(sessionId);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsUnsubscriptionResult>
            UnsubscribeAsync(System.Guid sessionId, System.Guid clientId)
        {
            // Both arguments are Guids, so swapping sessionId and clientId still compiles; keep
            // the order the contract declares.
            return Channel.UnsubscribeAsync(sessionId, clientId);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSetOnlineStateResult>
            SetOnlineStateAsync(System.Guid sessionId,
                                Evvovik.DentalPortal.Server.Interface.wsOnlineStates
                                      onlineState)
        {
            return Channel.SetOnlineStateAsync(sessionId, onlineState);
        }

        /// <summary>
        /// Here messageId comes before sessionId, unlike SendMessageAsync. All three are Guids, so
        /// a wrong order is not caught at compile time.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsSendMessageResult>
            SendFileMessageAsync(System.Guid messageId,
                                 System.Guid sessionId,
                                 System.Guid clientIdentificationId)
        {
            // Once the channel has faulted, further calls through it fail, and a new proxy is
            // needed.
            return Channel.SendFileMessageAsync(messageId, sessionId, clientIdentificationId);
        }
    }
}
