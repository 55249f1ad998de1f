/*
 * Serializable reply carrying one chat and a result code; SessionId and OperationSuccessful lack
 * DataMember and so are never serialized.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetChatResult : IResult
    {
        [DataMember]
        public wsGetChatResultCode Status { get; set; }

        [DataMember]
        public wsChat Chat { get; set; }

        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }
    }
}
