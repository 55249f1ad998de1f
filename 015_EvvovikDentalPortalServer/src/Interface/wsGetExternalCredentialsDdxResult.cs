/*
 * Result of reading stored external credentials: the status code, the key pair and the session
 * Guid go on the wire, while OperationSuccessful has no DataMember and stays outside the data
 * contract.
 */
using System;
using System.Runtime.Serialization;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class WsGetExternalCredentialsDdxResult : IResult
    {
        /// <summary>
        /// There is no parameterless constructor, so code that builds this result must supply the
        /// session Guid up front.
        /// </summary>
        public WsGetExternalCredentialsDdxResult(Guid sessionId)
        {
            SessionId = sessionId;
        }


        [DataMember]
        public Guid SessionId { get; set; }

        [DataMember]
        public ExternalCredentialsActionResultCode Status { get; set; }

        [DataMember]
        public WsExternalCredentialDdx Credentials { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
