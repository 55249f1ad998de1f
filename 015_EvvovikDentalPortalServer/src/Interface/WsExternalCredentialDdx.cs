/*
 * Data contract for a public and private key pair; the explicit DataMember names keep the wire
 * names fixed even if the properties are renamed.
 */
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class WsExternalCredentialDdx
    {
        [DataMember(Name = "PublicKey")]
        public string PublicKey { get; set; }

        [DataMember(Name = "PrivateKey")]
        public string PrivateKey { get; set; }
    }
}
