/*
 * Describes a staff user for the service contract, including password, roles, a nested customer,
 * markets and whether the user receives e-mails.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// StaffMember
    /// </summary>
    [DataContract]
    public class wsStaffUser
    {
        [DataMember]
        public Guid Uid { get; set; }
        [DataMember]
        public string Title { get; set; }
        /// <summary>
        /// Username
        /// </summary>
        [DataMember]
        public string Username { get; set; }
        [DataMember]
        public string Password { get; set; }
        /// <summary>
        /// A char left unset defaults to '\0' and is serialized as such.
        /// </summary>
        [DataMember]
        public char Gender { get; set; }
        [DataMember]
        public string FirstName { get; set; }
        [DataMember]
        public string LastName { get; set; }
        [DataMember]
        public string PhoneNumber { get; set; }
        [DataMember]
        public string EmailAddress { get; set; }
        [DataMember]
        public string Timezone { get; set; }
        [DataMember]
        public wsListrange Listrange { get; set; }
        [DataMember]
        public string LanguageCode { get; set; }
        /// <summary>
        /// DataContractSerializer sends null and empty lists differently, so readers of Roles and
        /// Markets should handle both.
        /// </summary>
        [DataMember]
        public List<wsRoleComplete> Roles { get; set; }
        [DataMember]
        public wsCustomer Customer { get; set; }
        [DataMember]
        public wsUserState UserState { get; set; }
        [DataMember]
        public string Skypename { get; set; }
        [DataMember]
        public List<wsMarket> Markets { get; set; }
        /// <summary>
        /// A bool left unset is serialized as false.
        /// </summary>
        [DataMember]
        public bool ReceivesEmails { get; set; }
    }
}
