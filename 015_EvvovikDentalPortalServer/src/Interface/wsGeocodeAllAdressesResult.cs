/*
 * Returns the outcome of geocoding a batch of addresses: a status code, the session id and how
 * many addresses were geocoded.
 */
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Runtime.Serialization;
namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGeocodeAllAdressesResult : IResult
    {
        /// <summary>
        /// The session id is fixed at construction; the other members start at their defaults,
        /// Status at its zero value and the count at 0.
        /// </summary>
        public wsGeocodeAllAdressesResult(Guid sessionId)
        {
            SessionId = sessionId;    
        }
        
        [DataMember]
        public GeocodeAllAdressesResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public int NumberOfGeocodedAdresses { get; set; }
        
        /// <summary>
        /// Not serialized, since it lacks DataMember; it only exists on the server side.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
