/*
 * Result of setting a chat's read state; Status is its only DataMember, so SessionId and
 * OperationSuccessful are not part of the data contract.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsSetChatReadStateResult : IResult
    {
        [DataMember]
        public wsSetChatReadStateResultCode Status { get; set; }

        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }
    }
}
