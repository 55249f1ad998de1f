/*
 * Returns an online state value and a status code; OperationSuccessful and SessionId have no
 * DataMember and are not serialized.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsGetOnlineStateResult : IResult
    {
        [DataMember]
        public wsGetOnlineStateResultCode Status { get; set; }

        [DataMember]
        public wsOnlineStates OnlineState { get; set; }

        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }
    }
}
