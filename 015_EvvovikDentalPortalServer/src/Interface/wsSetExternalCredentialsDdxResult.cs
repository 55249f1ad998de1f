/*
 * Result of storing external credentials, sharing ExternalCredentialsActionResultCode with the get
 * and validate credential results; the constructor fixes the session Guid, which is serialized
 * together with Status.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class WsSetExternalCredentialsDdxResult : IResult
    {
        public WsSetExternalCredentialsDdxResult(Guid sessionId)
        {
            SessionId = sessionId;
        }


        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public ExternalCredentialsActionResultCode Status { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
