/*
 * Carries the subset of user fields that an administrative update sends: identity, title, gender,
 * name, contact details and password, without roles, state or preferences.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsUserForAdministrativeUpdate
    {
        /// <summary>
        /// If left unset, Uid is Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid Uid { get; set; }
        [DataMember]
        public string Title { get; set; }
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
        public string Password { get; set; }
    }
}
