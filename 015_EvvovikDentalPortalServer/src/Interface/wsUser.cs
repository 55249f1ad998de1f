/*
 * Carries a user's own profile and preferences, including signature settings, a single market and
 * the last selections of labs, material classes, restoration types and shades. It nests
 * wsRoleComplete, wsMarket and lab profile types, and wsHash refers to it as the creating user.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsUser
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
        /// Not nullable, so an unset value is serialized as DateTime.MinValue.
        /// </summary>
        [DataMember]
        public DateTime LastLogin { get; set; }
        [DataMember]
        public string Culture { get; set; }
        /// <summary>
        /// Named State here, while wsUserComplete and the other user types use UserState; since the
        /// wire name follows the property name, the two do not match on the wire.
        /// </summary>
        [DataMember]
        public wsUserState State { get; set; }
        [DataMember]
        public List<wsRoleComplete> Roles { get; set; }
        [DataMember]
        public string Skypename { get; set; }
        [DataMember]
        public bool SavePasswordForSubmit { get; set; }
        /// <summary>
        /// Nullable Guid, so an unset lab is sent as null rather than Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid? LastSelectedFavoriteLabId { get; set; }
        /// <summary>
        /// Not nullable, so an unset avatar is sent as Guid.Empty.
        /// </summary>
        [DataMember]
        public Guid AvatarGuid { get; set; }
        [DataMember]
        public string Nickname { get; set; }
        /// <summary>
        /// Nullable bool, so the value can be true, false or absent.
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
        [DataMember]
        public wsMarket Market { get; set; }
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
