/*
 * Client-side WCF proxy for SiITranslation. Its one method forwards the session id and list type
 * to the channel that ClientBase creates on first use.
 */
using Evvovik.DentalPortal.Server.Interface;
using System;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{
    public class SiITranslationServiceProxy : ClientBase<SiITranslation>, SiITranslation
    {
        public SiITranslationServiceProxy()
        {
        }

        public SiITranslationServiceProxy(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public SiITranslationServiceProxy(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiITranslationServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiITranslationServiceProxy(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        /// <summary>
        /// Each call makes one remote request; the proxy caches no earlier list.
        /// </summary>
        public wsGetTranslationListResult GetTranslationList(Guid sessionId, wsTranslationListType listType)
        {
            return this.Channel.GetTranslationList(sessionId, listType);
        }
    }
}
