/*
 * Token result: the status, the access and refresh token strings and the session Guid are
 * serialized; OperationSuccessful has no DataMember and is not part of the data contract.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class WsGetTokensResult : IResult
    {
        [DataMember]
        public WsGetTokensResultCode Status { get; set; }

        [DataMember]
        public string AccessToken { get; set; }

        [DataMember]
        public string RefreshToken { get; set; }

        public bool OperationSuccessful { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }
    }
}
