/*
 * Holds the full user record, combining wsUser's profile, signature and last-selection fields with
 * the timezone, list range, language code and a nested customer. It has no single Market member,
 * and it carries the state as UserState.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsUserComplete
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
        /// <summary>
        /// Not nullable, so an unset value is sent as DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime LastLogin { get; set; }
        [DataMember]
        public string Culture { get; set; }
        [DataMember]
        public wsUserState UserState { get; set; }
        [DataMember]
        public List<wsRoleComplete> Roles { get; set; }
        [DataMember]
        public string Timezone { get; set; }
        /// <summary>
        /// Declared nullable here, unlike in the staff user types.
        /// </summary>
        [DataMember]
        public wsListrange? Listrange { get; set; }
        [DataMember]
        public string LanguageCode { get; set; }
        [DataMember]
        public string Skypename { get; set; }
        /// <summary>
        /// A nested wsCustomer, whereas wsFlatUser carries only the customer's name and Guid.
        /// </summary>
        [DataMember]
        public wsCustomer Customer { get; set; }
        [DataMember]
        public Guid AvatarGuid { get; set; }
        [DataMember]
        public bool SavePasswordForSubmit { get; set; }
        /// <summary>
        /// Nullable Guid, so an unset favourite lab is sent as null, not Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid? LastSelectedFavoriteLabId { get; set; }
        [DataMember]
        public string Nickname { get; set; }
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
        /// Each of these four lists may be null or empty, and DataContractSerializer sends the two
        /// cases differently, so readers should handle both.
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
