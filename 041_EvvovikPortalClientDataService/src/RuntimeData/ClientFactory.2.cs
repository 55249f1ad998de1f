/*
 * Hands out service clients for the portal back end by passing each request to WcfClientFactory,
 * along with the caller's runtime data and message handler unchanged. Most getters call the
 * generic GetClient with a proxy type and the async interface it implements. The hub connection
 * and the streaming file transfer client come from their own WcfClientFactory methods.
 * GetBaseAddressRest instead reads the REST endpoint from configuration built over the runtime
 * data, and reports a missing address through the message handler rather than throwing.
 */
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy;
using Evvovik.PortalClient.DataService.RuntimeData.BR.Common;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Interfaces;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
    /// <summary>
    /// Factory for clients
    /// </summary>
    public static class ClientFactory
    {
        #region Private Fields

        private static readonly object lockObject = new object();

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the Authentication client
        /// </summary>
        public static SiIAuthenticationAsync GetAuthenticationClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            // The first type argument is the proxy class to build and the second is the interface
            // it is returned as. Every generic getter below pairs them the same way, so supporting
            // another service means adding one more such pair.
            return WcfClientFactory.GetClient<SiIAuthenticationAsyncServiceProxy, SiIAuthenticationAsync>(runtimeData, messageHandler);
        }

        /// <summary>
        /// Gets the CerecConnectOrder client
        /// </summary>
        public static SiICerecConnectOrderAsync GetCerecConnectOrderClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiICerecConnectOrderAsyncServiceProxy, SiICerecConnectOrderAsync>(runtimeData, messageHandler);
        }

        /// <summary>
        /// Gets the Company client
        /// </summary>
        public static SiICustomerAsync GetCompanyClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            // The method name says company, but the types requested are the customer proxy and the
            // customer interface.
            return WcfClientFactory.GetClient<SiICustomerAsyncServiceProxy, SiICustomerAsync>(runtimeData, messageHandler);
        }

        /// <summary>
        /// Gets the File Transfer client
        /// </summary>
        public static SiIFileTransferAsync GetFileTransferClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiIFileTransferAsyncServiceProxy, SiIFileTransferAsync>(runtimeData, messageHandler);
        }

        /// <summary>
        /// Gets the InfiniDent Service client
        /// </summary>
        public static SiIInfiniDentServiceAsync GetInfiniDentClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiIInfiniDentServiceAsyncServiceProxy, SiIInfiniDentServiceAsync>(runtimeData, messageHandler);
        }

        /// <summary>
        /// Gets the InlabOrder client
        /// </summary>
        public static SiIInlabOrderAsync GetInlabOrderClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiIInlabOrderAsyncServiceProxy, SiIInlabOrderAsync>(runtimeData, messageHandler);
        }

        /// <summary>
        /// Gets the Message client
        /// </summary>
        public static SiIMessageAsync GetMessageClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiIMessageAsyncServiceProxy, SiIMessageAsync>(runtimeData, messageHandler);
        }

        /// <summary>
        /// Gets the Messages receiver hub client
        /// </summary>
        public static ISignalRHubConnection GetHubConncetion(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            // Unlike the other getters, this uses a separate WcfClientFactory method and returns a
            // SignalR hub connection rather than a service proxy.
            return WcfClientFactory.GetHubConnection(runtimeData, messageHandler);
        }

        /// <summary>
        /// Gets the PortalClient client
        /// </summary>
        public static SiIPortalClientAsync GetPortalClientClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiIPortalClientAsyncServiceProxy, SiIPortalClientAsync>(runtimeData, messageHandler);
        }

        /// <summary>
        /// Gets the User client
        /// </summary>
        public static SiIUserAsync GetUserClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiIUserAsyncServiceProxy, SiIUserAsync>(runtimeData, messageHandler);
        }

        /// <summary>
        /// Gets the SoftwareUpdate client
        /// </summary>
        public static SiISoftwareUpdateAsync GetSoftwareUpdateClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiISoftwareUpdateAsyncServiceProxy, SiISoftwareUpdateAsync>(runtimeData, messageHandler);
        }

        /// <summary>
        /// Gets the Streaming File Transfer client
        /// </summary>
        public static SiIStreamingFileTransferAsync GetStreamingFileTransferClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            // Uses a dedicated factory method instead of the generic GetClient, so the streaming
            // client is built along a different path than the plain file transfer client above.
            return WcfClientFactory.GetStreamingFileTransferClient(runtimeData, messageHandler);
        }

        /// <summary>
        /// Gets the Translation client
        /// </summary>
        public static SiITranslationAsync GetTranslationClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiITranslationAsyncServiceProxy, SiITranslationAsync>(runtimeData, messageHandler);
        }

        /// <summary>
        /// Gets the base address of the rest service.
        /// </summary>
        public static string GetBaseAddressRest(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            // Builds a Configuration over the runtime's configuration manager and the runtime data
            // itself, so the endpoint lookup below is answered from that configuration.
            var novaConfigManager = new Common.Configuration(runtimeData.NovaConfigurationManager, runtimeData);
            // The lookup is asked with a null first argument and true as the second; what these
            // select is decided inside Configuration, and the result may be null or blank.
            var address = novaConfigManager.GetEndpointUriByType(null, true);

            // A null, empty or whitespace-only address, for example "   ", is logged as a warning
            // and replaced by an empty string. Callers therefore always receive a non-null string
            // and must treat empty as no address, since no exception is raised.
            if (string.IsNullOrWhiteSpace(address))
            {
                messageHandler.LogWarn("REST service address could not be retrieved.");
                address = string.Empty;
            }

            return address;
        }

        #endregion
    }
}
