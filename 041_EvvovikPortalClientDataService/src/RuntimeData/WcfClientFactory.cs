/*
 * Creates configured WCF proxies and a SignalR hub connection from the runtime data. GetClient and
 * GetStreamingFileTransferClient differ only in the transfer mode and in which timeout pair goes
 * into createBinding. createProxy then looks up the endpoint by proxy type and builds the proxy
 * through reflection. GetHubConnection looks up its URL by the hub interface type, applies the
 * same explicit-proxy rule as the binding and wraps the client's HubConnection in the private
 * SignalRHubConnection.
 */
using System;
using System.Net;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Interfaces;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Microsoft.AspNet.SignalR.Client;

namespace Evvovik.PortalClient.DataService.RuntimeData
{
    /// <summary>
    /// Builds the WCF clients of the portal server (015's async proxies) and the SignalR hub
    /// connection. No file held it; written from its callers (ClientFactory, 043's Initializer).
    /// Each client gets a BasicHttp binding (transport security when the runtime data says SSL) with
    /// the runtime data's timeouts (seconds) and proxy settings, on the endpoint that Configuration
    /// gives for its proxy type; the streaming file transfer client is streamed and uses the file
    /// transfer timeouts.
    /// </summary>
    public static class WcfClientFactory
    {
        /// <summary>
        /// TProxy must both derive from ClientBase&lt;TIface&gt; and implement TIface, so the cast
        /// of the reflected instance in createProxy holds.
        /// </summary>
        public static TIface GetClient<TProxy, TIface>(IRuntimeData runtimeData, IMessageHandler messageHandler)
            where TProxy : ClientBase<TIface>, TIface
            where TIface : class
        {
            BasicHttpBinding binding = createBinding(runtimeData, TransferMode.Buffered,
                runtimeData.SendTimeout, runtimeData.ReceiveTimeout);
            return createProxy<TProxy, TIface>(runtimeData, messageHandler, binding);
        }

        public static SiIStreamingFileTransferAsync GetStreamingFileTransferClient(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            // Streamed mode lets large files flow without being held whole in memory. Example: a
            // FileTransferSendTimeout of 600 becomes a ten-minute SendTimeout.
            BasicHttpBinding binding = createBinding(runtimeData, TransferMode.Streamed,
                runtimeData.FileTransferSendTimeout, runtimeData.FileTransferReceiveTimeout);
            return createProxy<SiIStreamingFileTransferAsyncServiceProxy, SiIStreamingFileTransferAsync>(runtimeData, messageHandler, binding);
        }

        public static ISignalRHubConnection GetHubConnection(IRuntimeData runtimeData, IMessageHandler messageHandler)
        {
            var configuration = new Configuration(runtimeData.NovaConfigurationManager, runtimeData);
            string url = configuration.GetEndpointUriByType(typeof(ISignalRHubConnection));
            var connection = new HubConnection(url);
            // An explicit proxy is set only when the default proxy is switched off and an address
            // is given; otherwise the connection's Proxy is left untouched.
            if (!runtimeData.UseDefaultWebProxy && !string.IsNullOrWhiteSpace(runtimeData.ProxyAddress))
            {
                connection.Proxy = new WebProxy(runtimeData.ProxyAddress, runtimeData.BypassProxyOnLocal);
            }
            return new SignalRHubConnection(connection);
        }

        private static TIface createProxy<TProxy, TIface>(IRuntimeData runtimeData, IMessageHandler messageHandler, Binding binding)
            where TProxy : ClientBase<TIface>, TIface
            where TIface : class
        {
            var configuration = new Configuration(runtimeData.NovaConfigurationManager, runtimeData);
            // Client endpoints are keyed by the proxy type, while the hub's URL is keyed by the
            // ISignalRHubConnection interface.
            var address = new EndpointAddress(configuration.GetEndpointUriByType(typeof(TProxy)));
            messageHandler?.LogDebug(string.Format("Creating {0} for {1}", typeof(TProxy).Name, address.Uri));
            // The proxy needs a public constructor taking a Binding and an EndpointAddress;
            // without one, Activator throws MissingMethodException.
            return (TIface)Activator.CreateInstance(typeof(TProxy), binding, address);
        }

        private static BasicHttpBinding createBinding(IRuntimeData runtimeData, TransferMode transferMode, int sendTimeoutSeconds, int receiveTimeoutSeconds)
        {
            // In buffered mode WCF requires MaxBufferSize to equal MaxReceivedMessageSize, and
            // setting both to int.MaxValue keeps that. The runtime data's timeouts are seconds, so
            // 30 becomes a 30-second TimeSpan.
            var binding = new BasicHttpBinding(runtimeData.UseSsl ? BasicHttpSecurityMode.Transport : BasicHttpSecurityMode.None)
            {
                TransferMode = transferMode,
                MaxReceivedMessageSize = int.MaxValue,
                MaxBufferSize = int.MaxValue,
                SendTimeout = TimeSpan.FromSeconds(sendTimeoutSeconds),
                ReceiveTimeout = TimeSpan.FromSeconds(receiveTimeoutSeconds),
                OpenTimeout = TimeSpan.FromSeconds(runtimeData.OpenTimeout),
                CloseTimeout = TimeSpan.FromSeconds(runtimeData.CloseTimeout),
                UseDefaultWebProxy = runtimeData.UseDefaultWebProxy,
                BypassProxyOnLocal = runtimeData.BypassProxyOnLocal,
            };
            // The raised reader quotas let large arrays and strings pass deserialization, in line
            // with the unlimited message size.
            binding.ReaderQuotas.MaxArrayLength = int.MaxValue;
            binding.ReaderQuotas.MaxStringContentLength = int.MaxValue;
            // WCF rejects a ProxyAddress while UseDefaultWebProxy is true, so the address is set
            // only when that flag is off.
            if (!runtimeData.UseDefaultWebProxy && !string.IsNullOrWhiteSpace(runtimeData.ProxyAddress))
            {
                binding.ProxyAddress = new Uri(runtimeData.ProxyAddress);
            }
            return binding;
        }

        /// <summary>The hub connection over the SignalR client (HubConnection), as ISignalRHubConnection.</summary>
        private sealed class SignalRHubConnection : ISignalRHubConnection
        {
            private readonly HubConnection connection;

            public SignalRHubConnection(HubConnection connection)
            {
                this.connection = connection;
                // The lambda reads ClosedEvent when it fires, so it reaches subscribers added
                // after construction, and having none is fine.
                this.connection.Closed += () => ClosedEvent?.Invoke();
            }

            public event ConnectionClosedEventHandler ClosedEvent;

            /// <summary>
            /// The SignalR client expects hub proxies to be created before Start is called.
            /// </summary>
            public IHubProxy CreateHubProxy(string hubName) => connection.CreateHubProxy(hubName);

            public Task Start() => connection.Start();

            public void Stop() => connection.Stop();
        }
    }
}
