/*
 * Credential-check result: CredentialsAreValid and Status are serialized, SessionId and
 * OperationSuccessful are not. Status uses ExternalCredentialsActionResultCode, the same type as
 * the get and set credential results.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class WsValidateCredentialsDdxResult : IResult
    {
        [DataMember]
        public bool CredentialsAreValid { get; set; }
        [DataMember]
        public ExternalCredentialsActionResultCode Status { get; set; }

        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }
    }
}
