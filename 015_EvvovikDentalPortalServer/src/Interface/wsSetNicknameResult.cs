/*
 * Nickname-change result; Status is its only DataMember, which leaves SessionId and
 * OperationSuccessful outside the data contract.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsSetNicknameResult : IResult
    {
        [DataMember]
        public wsSetNicknameResultCode Status { get; set; }

        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }
    }
}
