/*
 * Forwards the single translation-list lookup to a remote WCF service through ClientBase and
 * returns the channel's task unawaited; the constructors only decide how the endpoint is resolved.
 */
namespace Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy
{
    public class SiITranslationAsyncServiceProxy : System.ServiceModel.ClientBase<SiITranslationAsync>, SiITranslationAsync
    {
        /// <summary>
        /// Reads the endpoint for the contract from configuration; ClientBase throws if there is
        /// none or more than one.
        /// </summary>
        public SiITranslationAsyncServiceProxy()
        {
        }

        public SiITranslationAsyncServiceProxy(string endpointConfigurationName) : base(endpointConfigurationName)
        {
        }

        public SiITranslationAsyncServiceProxy(string endpointConfigurationName, string remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiITranslationAsyncServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiITranslationAsyncServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// listType is forwarded unchanged and picks which translation list the service returns.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetTranslationListResult> GetTranslationListAsync(System.Guid sessionId, Evvovik.DentalPortal.Server.Interface.wsTranslationListType listType)
        {
            return base.Channel.GetTranslationListAsync(sessionId, listType);
        }
    }
}
