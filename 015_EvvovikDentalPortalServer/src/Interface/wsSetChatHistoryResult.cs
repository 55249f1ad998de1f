/*
 * Reports only a status code; OperationSuccessful and SessionId are not data members, so the
 * client gets Status alone.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsSetChatHistoryResult : IResult
    {
        [DataMember]
        public wsSetChatHistoryResultCode Status { get; set; }

        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }
    }
}
