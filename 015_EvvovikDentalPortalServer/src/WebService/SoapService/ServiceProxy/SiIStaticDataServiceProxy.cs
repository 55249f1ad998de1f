/*
 * Client-side WCF proxy for SiIStaticData, built on ClientBase. Each of its four methods forwards
 * its arguments unchanged to the channel and returns the service's result. The constructors take
 * the endpoint from configuration by name, with an optional overriding address, or from a binding
 * and address given in code.
 */
using Evvovik.DentalPortal.Server.Interface;
using System;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.ServiceProxy
{
    public class SiIStaticDataServiceProxy : ClientBase<SiIStaticData>, SiIStaticData
    {
        public SiIStaticDataServiceProxy()
        {
        }

        public SiIStaticDataServiceProxy(string endpointConfigurationName) :
                base(endpointConfigurationName)
        {
        }

        public SiIStaticDataServiceProxy(string endpointConfigurationName, string remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIStaticDataServiceProxy(string endpointConfigurationName, EndpointAddress remoteAddress) :
                base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIStaticDataServiceProxy(System.ServiceModel.Channels.Binding binding, EndpointAddress remoteAddress) :
                base(binding, remoteAddress)
        {
        }

        public wsGetCountryListResult GetCountryList(Guid sessionId)
        {
            return Channel.GetCountryList(sessionId);
        }

        /// <summary>
        /// countryCode is sent exactly as given; the proxy does not check it for null or for an
        /// unknown code.
        /// </summary>
        public wsGetRegionListResult GetRegionList(Guid sessionId, string countryCode)
        {
            return Channel.GetRegionList(sessionId, countryCode);
        }

        public wsGetLanguageListResult GetLanguageList(Guid sessionId)
        {
            return Channel.GetLanguageList(sessionId);
        }

        public wsGetTimeZoneListResult GetTimeZoneList(Guid sessionId)
        {
            return Channel.GetTimeZoneList(sessionId);
        }
    }
}
