/*
 * Bundles a hash value with the user who created it, an activation URL and a language code so they
 * travel together through the service contract.
 */
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// wsHash 
    /// </summary>
    [DataContract]
    public class wsHash
    {
        [DataMember]
        public string HashValue { get; set; }
        [DataMember]
        public wsUser CreatingUser { get; set; }
        [DataMember]
        public string ActivationUrl { get; set; }
        [DataMember]
        public string LanguageCode { get; set; }

    }
}
