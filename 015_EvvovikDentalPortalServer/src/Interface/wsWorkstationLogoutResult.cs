/*
 * Serializable workstation logout reply whose contract holds only the result code; SessionId and
 * OperationSuccessful are not serialized.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsWorkstationLogoutResult : IResult
    {
        [DataMember]
        public WorkstationLogoutResultCode Status { get; set; }

        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }
    }
}
