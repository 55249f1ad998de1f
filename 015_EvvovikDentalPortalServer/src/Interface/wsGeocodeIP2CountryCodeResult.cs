/*
 * Returns the country code looked up for an IP address, along with a status code and the session
 * id.
 */
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Runtime.Serialization;
namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGeocodeIP2CountryCodeResult : IResult
    {
        public wsGeocodeIP2CountryCodeResult(Guid sessionId)
        {
            SessionId = sessionId;    
        }

        [DataMember]
        public GeocodeIP2CountryCodeResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }
        
        /// <summary>
        /// Null until set, so a failed lookup that never assigns it sends no country code.
        /// </summary>
        [DataMember]
        public string CountryCode { get; set; }

        /// <summary>
        /// Without DataMember this flag stays out of the serialized result.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
