/*
 * Builds service endpoint addresses for the portal client by combining a service file name, chosen
 * from the requested client proxy type, with the web service base address and a version segment.
 * Connection settings such as SSL and proxy use are read live from the shared runtime data rather
 * than copied at construction. GetEndpointUriByType first picks the service name, then normalizes
 * the base address by removing an existing version suffix and ensuring a trailing slash, and
 * finally appends "v", the version and the service name.
 */
namespace Evvovik.PortalClient.DataService
{
    using Evvovik.PortalClient.Domain.Interfaces;
    using Evvovik.PortalClient.Domain.RuntimeData.Interface;
    using System;

    /// <summary>
    /// This class centralizes the configuration in an own encapsulated class.
    /// </summary>
    internal class Configuration
    {
        private readonly INovaConfigurationManager novaConfigManager;

        private readonly IRuntimeData runtimeData;

        public Configuration(INovaConfigurationManager novaConfigManager, IRuntimeData runtimeData)
        {
            this.novaConfigManager = novaConfigManager;
            this.runtimeData = runtimeData;
        }

        #region WcfServiceRelevantProperties

        /// <summary>
        /// These file names form the last segment of an endpoint address and are appended after the
        /// version segment by GetEndpointUriByType.
        /// </summary>
        private const string wcfServiceNameAuthentication = "AuthenticationService.svc";

        private const string wcfServiceNameCerecConnectOrder = "CerecConnectOrderService.svc";

        private const string wcfServiceNameCustomer = "CustomerService.svc";

        private const string wcfServiceNameFileTransfer = "FileTransferService.svc";

        private const string wcfServiceNameInLabOrder = "InLabOrderService.svc";

        private const string wcfServiceNameMessage = "MessageService.svc";

        private const string wcfServiceNamePortalClient = "PortalClientService.svc";

        private const string wcfServiceNameSoftwareUpdate = "SoftwareUpdateService.svc";

        private const string wcfServiceNameTranslation = "TranslationService.svc";

        private const string wcfServiceNameUser = "UserService.svc";

        private const string wcfServiceNameStreamingFileTransfer = "StreamingFileTransferService.svc";

        #endregion

        #region Public properties

        /// <summary>
        /// This property and the three below read runtimeData on every access, so later changes to
        /// the runtime settings show up here without rebuilding this object.
        /// </summary>
        public bool WcfServiceUseSsl
        {
            get { return runtimeData.UseSsl; }
        }

        public bool WcfServiceUseDefaultWebProxy
        {
            get { return runtimeData.UseDefaultWebProxy; }
        }

        public bool WcfServiceBypassProxyOnLocal
        {
            get { return runtimeData.BypassProxyOnLocal; }
        }

        public string WcfServiceProxyAddress
        {
            get { return runtimeData.ProxyAddress; }
        }

        #endregion

        public string GetEndpointUriByType(Type wcfClientType, bool returnRestAddress = false)
        {
            string serviceName;

            if (wcfClientType == typeof(Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy.SiIAuthenticationAsyncServiceProxy))
            {
                serviceName = wcfServiceNameAuthentication;
            }
            else if (wcfClientType == typeof(Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy.SiICerecConnectOrderAsyncServiceProxy))
            {
                serviceName = wcfServiceNameCerecConnectOrder;
            }
            else if (wcfClientType == typeof(Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy.SiICustomerAsyncServiceProxy))
            {
                serviceName = wcfServiceNameCustomer;
            }
            else if (wcfClientType == typeof(Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy.SiIFileTransferAsyncServiceProxy))
            {
                serviceName = wcfServiceNameFileTransfer;
            }
            else if (wcfClientType == typeof(Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy.SiIInlabOrderAsyncServiceProxy))
            {
                serviceName = wcfServiceNameInLabOrder;
            }
            else if (wcfClientType == typeof(Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy.SiIMessageAsyncServiceProxy))
            {
                serviceName = wcfServiceNameMessage;
            }
            else if (wcfClientType == typeof(Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy.SiIPortalClientAsyncServiceProxy))
            {
                serviceName = wcfServiceNamePortalClient;
            }
            else if (wcfClientType == typeof(Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy.SiISoftwareUpdateAsyncServiceProxy))
            {
                serviceName = wcfServiceNameSoftwareUpdate;
            }
            else if (wcfClientType == typeof(Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy.SiITranslationAsyncServiceProxy))
            {
                serviceName = wcfServiceNameTranslation;
            }
            else if (wcfClientType == typeof(Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy.SiIUserAsyncServiceProxy))
            {
                serviceName = wcfServiceNameUser;
            }
            else if (wcfClientType == typeof(Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy.SiIStreamingFileTransferAsyncServiceProxy))
            {
                serviceName = wcfServiceNameStreamingFileTransfer;
            }
            else if (wcfClientType == typeof(ISignalRHubConnection))
            {
                // The hub connection uses no service file, so its address ends right after the
                // version slash.
                serviceName = string.Empty;
            }
            else if (returnRestAddress)
            {
                // Only reached for types not matched above; the caller gets the versioned REST
                // root ending in "api/".
                serviceName = "api/";
            }
            else
            {
                // An unknown type without returnRestAddress cannot be mapped to an endpoint, so
                // the call fails here before the base address is read.
                throw new Exception("Endpoint requested for unknown WcfClientType!");
            }

            var baseAddress = runtimeData.WebServiceUrl;

            // The comparison is lower-cased so "V1.1/" matches as well. Only these three suffixes
            // are removed; any other ending is kept unchanged before the version segment is
            // appended.
            if (baseAddress.ToLower().EndsWith("v1.2/") || baseAddress.ToLower().EndsWith("v1.1/")
                                                        || baseAddress.ToLower().EndsWith("v1.0/"))
            {
                baseAddress = baseAddress.Substring(0, baseAddress.Length - 5);
            }

            var sb = new System.Text.StringBuilder();

            sb.Append(baseAddress);

            if (!baseAddress.EndsWith("/"))
            {
                sb.Append("/");
            }

            sb.Append("v").Append(Evvovik.PortalClient.DataService.RuntimeData.RuntimeData.WebServiceVersion).Append("/");
            sb.Append(serviceName);

            return sb.ToString();
        }
    }
}
