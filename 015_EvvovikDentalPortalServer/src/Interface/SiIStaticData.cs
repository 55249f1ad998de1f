/*
 * Declares a WCF service contract for reference lists: all countries, the regions of one country,
 * languages and time zones. Each request carries the caller's session id.
 */
using System;
using System.ServiceModel;

namespace Evvovik.DentalPortal.Server.Interface
{
    [ServiceContract(Namespace = Namespace.ServiceContract.SiIStaticData)]
    public interface SiIStaticData
    {
        [OperationContract]
        wsGetCountryListResult GetCountryList(Guid sessionId);

        [OperationContract]
        wsGetRegionListResult GetRegionList(Guid sessionId, string countryCode);

        [OperationContract]
        wsGetLanguageListResult GetLanguageList(Guid sessionId);

        [OperationContract]
        wsGetTimeZoneListResult GetTimeZoneList(Guid sessionId);

    }
}
