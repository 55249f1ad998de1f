/*
 * Carries one user's profile as a single flat record for the service contract, with the customer
 * given only as a name string and a Guid rather than a nested object. Only members marked
 * DataMember are serialized, and with no Order set DataContractSerializer writes them
 * alphabetically, so declaration order has no effect on the wire.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// wsFlatUser
    /// </summary>
    [DataContract]
    public class wsFlatUser
    {
        [DataMember]
        public Guid Uid { get; set; }
        [DataMember]
        public string Title { get; set; }
        [DataMember]
        public string Username { get; set; }
        [DataMember]
        public string FirstName { get; set; }
        /// <summary>
        /// The serialized name follows the property spelling, Lastname, while the other user types
        /// use LastName.
        /// </summary>
        [DataMember]
        public string Lastname { get; set; }
        [DataMember]
        public string PhoneNumber { get; set; }
        [DataMember]
        public string EmailAddress { get; set; }
        [DataMember]
        public string Timezone { get; set; }
        [DataMember]
        public wsListrange? Listrange { get; set; }
        [DataMember]
        public string Language { get; set; }
        [DataMember]
        public char Gender { get; set; }
        [DataMember]
        public string Customer { get; set; }
        [DataMember]
        public Guid CustomerUid { get; set; }
        [DataMember]
        public DateTime? CreationDate { get; set; }
        [DataMember]
        public wsUserState UserState { get; set; }
        [DataMember]
        public wsFlatUserCustomerType CustomerType { get; set; }

    }
}
