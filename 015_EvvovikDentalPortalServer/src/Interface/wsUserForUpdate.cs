/*
 * Carries the editable user fields for an update request and is the base of wsUserForCreate, which
 * adds only UserName. It covers profile, password, list range, state, roles, signature settings
 * and the last selections of labs, material classes, restoration types and shades.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsUserForUpdate
    {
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
        public string Timezone { get; set; }
        [DataMember]
        public string Password { get; set; }
        /// <summary>
        /// Nullable, so a request may carry no list range.
        /// </summary>
        [DataMember]
        public wsListrange? Listrange { get; set; }
        [DataMember]
        public string LanguageCode { get; set; }
        /// <summary>
        /// Not nullable, so an unset state is sent as the type's default value.
        /// </summary>
        [DataMember]
        public wsUserState UserState { get; set; }
        [DataMember]
        public List<wsRoleComplete> Roles { get; set; }
        /// <summary>
        /// Spelled SkypeName here and serialized under that name, while the other user types
        /// serialize Skypename.
        /// </summary>
        [DataMember]
        public string SkypeName { get; set; }
        /// <summary>
        /// Not nullable, so an update without an avatar sends Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid AvatarGuid { get; set; }
        /// <summary>
        /// Nullable bool, so true, false or no value can be sent.
        /// </summary>
        [DataMember]
        public bool? UseSignature { get; set; }
        [DataMember]
        public string SignatureText { get; set; }
        [DataMember]
        public Guid? SignatureFileUid { get; set; }
        [DataMember]
        public Guid? SignatureCertificateUid { get; set; }
        [DataMember]
        public string SignatureCertificatePassword { get; set; }
        /// <summary>
        /// Null and empty lists are serialized differently, so a reader cannot treat an absent
        /// selection and an empty one as the same.
        /// </summary>
        [DataMember]
        public List<wsLab> LastSelectedLabs { get; set; }
        [DataMember]
        public List<wsLabProfileMaterialClass> LastSelectedMaterialClasses { get; set; }
        [DataMember]
        public List<wsLabProfileRestorationType> LastSelectedRestorationTypes { get; set; }
        [DataMember]
        public List<wsLabProfileShade> LastSelectedShades { get; set; }
    }
}
