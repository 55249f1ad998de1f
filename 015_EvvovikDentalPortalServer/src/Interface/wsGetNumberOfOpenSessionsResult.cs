/*
 * Reports a session count and a status; only those two members are serialized, so the client gets
 * neither SessionId nor OperationSuccessful.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetNumberOfOpenSessionsResult : IResult
    {
        [DataMember]
        public int SessionCount { get; set; }

        [DataMember]
        public GetNumberOfOpenSessionsResultCode Status { get; set; }

        public bool OperationSuccessful { get; set; }
        public Guid SessionId { get; set; }
    }
}
