/*
 * Result of taking ownership of a chat; only Status is marked as a DataMember, so SessionId and
 * OperationSuccessful are not serialized with it.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsTakeChatOwnershipResult : IResult
    {
        [DataMember]
        public wsTakeChatOwnershipResultCode Status { get; set; }

        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }
    }
}
