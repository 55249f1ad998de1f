/*
 * ID-token result that reuses WsGetTokensResultCode, the status type of the access and refresh
 * token result; Status, SessionId and IdToken are serialized, OperationSuccessful is not.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class WsIdTokensResult : IResult
    {
        [DataMember]
        public WsGetTokensResultCode Status { get; set; }

        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public string IdToken { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
