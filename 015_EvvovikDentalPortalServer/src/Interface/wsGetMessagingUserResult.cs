/*
 * Returns one messaging user with a status; SessionId is serialized here but OperationSuccessful
 * is not, and MessagingUser is null until assigned.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetMessagingUserResult : IResult
    {
        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public wsGetMessagingUserResultCode Status { get; set; }

        [DataMember]
        public wsMessagingUser MessagingUser { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
