/*
 * Hands out asynchronous clients for the portal's web services, plus the REST base address. Most
 * getters are a one-line delegation to WcfClientFactory.GetClient. Each names a concrete proxy
 * type and the async interface it is returned as, and passes runtimeData and messageHandler
 * through untouched, so endpoint and error handling live in WcfClientFactory. The streaming file
 * transfer client and the SignalR hub connection use their own WcfClientFactory methods instead.
 * GetBaseAddressRest is the only method with logic of its own: it reads an endpoint from
 * configuration and turns a missing value into an empty string.
 */
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Interfaces;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
    public static class ClientFactory
    {
        #region Private Fields

        private static readonly object lockObject = new object();
        #endregion Private Fields

        #region Methods

        /// <summary>
        /// The first type argument is the proxy class to build and the second is the interface the
        /// caller sees. A new service needs a getter of this same shape with its matching pair.
        /// </summary>
        public static SiIAuthenticationAsync GetAuthenticationClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiIAuthenticationAsyncServiceProxy, SiIAuthenticationAsync>(runtimeData, messageHandler);
        }

        public static SiICerecConnectOrderAsync GetCerecConnectOrderClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiICerecConnectOrderAsyncServiceProxy, SiICerecConnectOrderAsync>(runtimeData, messageHandler);
        }

        public static SiICustomerAsync GetCompanyClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiICustomerAsyncServiceProxy, SiICustomerAsync>(runtimeData, messageHandler);
        }

        public static SiIFileTransferAsync GetFileTransferClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiIFileTransferAsyncServiceProxy, SiIFileTransferAsync>(runtimeData, messageHandler);
        }

        /// <summary>
        /// Gets the InfiniDent Service client (what ClientFactory.2.cs adds; the rest of that file repeats this one).
        /// </summary>
        public static SiIInfiniDentServiceAsync GetInfiniDentClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiIInfiniDentServiceAsyncServiceProxy, SiIInfiniDentServiceAsync>(runtimeData, messageHandler);
        }

        public static SiIInlabOrderAsync GetInlabOrderClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiIInlabOrderAsyncServiceProxy, SiIInlabOrderAsync>(runtimeData, messageHandler);
        }

        public static SiIMessageAsync GetMessageClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiIMessageAsyncServiceProxy, SiIMessageAsync>(runtimeData, messageHandler);
        }

        /// <summary>
        /// Unlike the SOAP getters, this returns a SignalR hub connection rather than a service
        /// proxy, built from the same runtime data and message handler.
        /// </summary>
        public static ISignalRHubConnection GetHubConncetion(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetHubConnection(runtimeData, messageHandler);
        }

        public static SiIPortalClientAsync GetPortalClientClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiIPortalClientAsyncServiceProxy, SiIPortalClientAsync>(runtimeData, messageHandler);
        }

        public static SiIUserAsync GetUserClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiIUserAsyncServiceProxy, SiIUserAsync>(runtimeData, messageHandler);
        }

        public static SiISoftwareUpdateAsync GetSoftwareUpdateClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiISoftwareUpdateAsyncServiceProxy, SiISoftwareUpdateAsync>(runtimeData, messageHandler);
        }

        /// <summary>
        /// Streaming transfers go through a dedicated WcfClientFactory method rather than the
        /// generic GetClient used by the other getters.
        /// </summary>
        public static SiIStreamingFileTransferAsync GetStreamingFileTransferClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetStreamingFileTransferClient(runtimeData, messageHandler);
        }

        public static SiITranslationAsync GetTranslationClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            return WcfClientFactory.GetClient<SiITranslationAsyncServiceProxy, SiITranslationAsync>(runtimeData, messageHandler);
        }

        /// <summary>
        /// Never returns null: a null, empty or whitespace-only address is logged as a warning and
        /// replaced by string.Empty, so callers must treat an empty result as no known REST
        /// endpoint.
        /// </summary>
        public static string GetBaseAddressRest(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            // A fresh Configuration is built on each call from the runtime data's
            // NovaConfigurationManager and the runtime data itself. Nothing is cached here, so a
            // changed configuration is seen on the next call.
            var configuration = new Configuration(runtimeData.NovaConfigurationManager, runtimeData);
            var baseAddress = configuration.GetEndpointUriByType(null, true);

            if (string.IsNullOrWhiteSpace(baseAddress))
            {
                messageHandler.LogWarn("REST service address could not be retrieved.");
                // Normalizing gives callers one value to test for; for example "   " and null both
                // come back as "".
                baseAddress = string.Empty;
            }

            return baseAddress;
        }
        #endregion Methods
    }
}
