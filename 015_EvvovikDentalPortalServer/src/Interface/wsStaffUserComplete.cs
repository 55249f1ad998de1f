/*
 * Holds the full staff user record returned in wsGetStaffUserListResult.UserList, and serves as
 * the base of wsLoggedOnUserComplete. Unlike wsStaffUser it has no Customer member and adds the
 * IsAdmin and IsTranslator flags.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// The base type must be a data contract too, or the derived wsLoggedOnUserComplete cannot be
    /// serialized with its inherited members.
    /// </summary>
    [DataContract]
    public class wsStaffUserComplete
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
        [DataMember]
        public wsUserState UserState { get; set; }
        /// <summary>
        /// Members are declared in a different order than in wsStaffUser, but without an explicit
        /// Order both serialize alphabetically, so the wire layout is unaffected.
        /// </summary>
        [DataMember]
        public List<wsRoleComplete> Roles { get; set; }
        [DataMember]
        public string Skypename { get; set; }
        [DataMember]
        public List<wsMarket> Markets { get; set; }
        [DataMember]
        public bool ReceivesEmails { get; set; }
        [DataMember]
        public bool IsAdmin { get; set; }
        [DataMember]
        public bool IsTranslator { get; set; }
    }
}
