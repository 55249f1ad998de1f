/*
 * Serializable logout reply holding a result code and a session id; with no constructor, SessionId
 * starts as Guid.Empty until assigned.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsUserLogoutResult : IResult
    {
        [DataMember]
        public UserLogoutResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
