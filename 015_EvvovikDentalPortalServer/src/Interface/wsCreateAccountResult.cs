/*
 * Returns the outcome of an account creation: a status code, the session, user and customer ids,
 * and whether the registration was approved.
 */
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsCreateAccountResult : IResult
    {
        /// <summary>
        /// There is no parameterless constructor, so code must supply the session id; the data
        /// contract serializer does not need one when reading.
        /// </summary>
        public wsCreateAccountResult(Guid sessionId)
        {
            SessionId = sessionId;
        }

        [DataMember]
        public CreateAccountResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public Guid UserId { get; set; }
        
        [DataMember]
        public Guid CustomerId { get; set; }

        [DataMember]
        public bool ApprovedRegistration { get; set; }

        /// <summary>
        /// Not a DataMember, so it is never sent to the client.
        /// </summary>
        public bool OperationSuccessful { get; set; }
    }
}
