/*
 * Token-update result that puts only a status code and the session Guid on the wire;
 * OperationSuccessful has no DataMember and is not serialized.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class WsUpdateTokensResult : IResult
    {
        [DataMember]
        public WsUpdateTokensResultCode Status { get; set; }

        public bool OperationSuccessful { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }
    }
}
