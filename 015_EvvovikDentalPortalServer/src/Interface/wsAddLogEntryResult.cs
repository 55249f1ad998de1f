/*
 * Reply for adding a log entry, with a result code and the created entry's Guid; unlike the other
 * ws-prefixed classes here, this class carries no DataContract attribute.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    public class wsAddLogEntryResult : IResult
    {
        [System.Runtime.Serialization.DataMemberAttribute()]
        public wsAddLogEntryResultCode Status { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid LogEntryId { get; set; }

        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }
    }
}
