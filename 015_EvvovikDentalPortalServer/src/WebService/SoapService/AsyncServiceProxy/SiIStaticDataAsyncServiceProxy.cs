/*
 * Forwards lookup calls for countries, regions, languages and time zones to a remote WCF service
 * and returns each channel task unawaited. Every call takes the session identifier, and only the
 * region lookup needs anything more. The constructors only choose how ClientBase resolves the
 * endpoint.
 */
namespace Evvovik.DentalPortal.Server.WebService.SoapService.AsyncServiceProxy
{
    public class SiIStaticDataAsyncServiceProxy : System.ServiceModel.ClientBase<SiIStaticDataAsync>, SiIStaticDataAsync
    {
        /// <summary>
        /// Reads the endpoint for the contract from configuration; ClientBase throws if there is
        /// none or more than one.
        /// </summary>
        public SiIStaticDataAsyncServiceProxy()
        {
        }

        public SiIStaticDataAsyncServiceProxy(string endpointConfigurationName) :
            base(endpointConfigurationName)
        {
        }

        public SiIStaticDataAsyncServiceProxy(string endpointConfigurationName, string remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        public SiIStaticDataAsyncServiceProxy(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) :
            base(endpointConfigurationName, remoteAddress)
        {
        }

        /// <summary>
        /// The endpoint is built in code, so no configuration entry is used.
        /// </summary>
        public SiIStaticDataAsyncServiceProxy(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) :
            base(binding, remoteAddress)
        {
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetCountryListResult> GetCountryListAsync(System.Guid sessionId)
        {
            return base.Channel.GetCountryListAsync(sessionId);
        }

        /// <summary>
        /// countryCode is sent unchanged, with no trimming or case change, so it must match
        /// whatever form the service's country list returns.
        /// </summary>
        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetRegionListResult> GetRegionListAsync(System.Guid sessionId, string countryCode)
        {
            return base.Channel.GetRegionListAsync(sessionId, countryCode);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetLanguageListResult> GetLanguageListAsync(System.Guid sessionId)
        {
            return base.Channel.GetLanguageListAsync(sessionId);
        }

        public System.Threading.Tasks.Task<Evvovik.DentalPortal.Server.Interface.wsGetTimeZoneListResult> GetTimeZoneListAsync(System.Guid sessionId)
        {
            return base.Channel.GetTimeZoneListAsync(sessionId);
        }
    }
}
