/*
 * Holds the logged-on user's account data as settable properties with no logic of its own. The
 * UserExtensions methods read Roles, through their workflow names, to classify the user, and read
 * Listrange with the Company's range as the fallback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// The logged-on user, the client's form of the server's user (015 RestModels.UserComplete and
    /// wsUserComplete), which 041's profiles map to it (Customer to Company, UserState to State).
    /// MessagingUser extends it. No file held it.
    /// </summary>
    public class User : Entity
    {
        public string Title { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
        /// <summary>
        /// A char that defaults to '\0' when never set.
        /// </summary>
        public char Gender { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string PhoneNumber { get; set; }
        public string EmailAddress { get; set; }
        public DateTime LastLogin { get; set; }
        public string Culture { get; set; }
        public UserState State { get; set; }
        /// <summary>
        /// Starts as an empty list, so a new User has no roles and every UserExtensions check
        /// returns false for it. If a setter puts null here, those checks also treat it as having
        /// no workflows.
        /// </summary>
        public List<Role> Roles { get; set; } = new List<Role>();
        public string Timezone { get; set; }
        /// <summary>
        /// Null means the user has no range of their own. GetListrange then uses Company.Listrange,
        /// and falls back to Listrange.all when that is also null or Company is null.
        /// </summary>
        public Listrange? Listrange { get; set; }
        public string LanguageCode { get; set; }
        public string Skypename { get; set; }
        public Company Company { get; set; }
        public Guid AvatarGuid { get; set; }
        public bool SavePasswordForSubmit { get; set; }
        public Guid? LastSelectedFavoriteReceiverId { get; set; }
        public string Nickname { get; set; }
        /// <summary>
        /// Nullable, so an unset value stays distinct from an explicit false.
        /// </summary>
        public bool? UseSignature { get; set; }
        public string SignatureText { get; set; }
        public Guid? SignatureFileUid { get; set; }
        public Guid? SignatureCertificateUid { get; set; }
        public string SignatureCertificatePassword { get; set; }
        public Market Market { get; set; }
        /// <summary>
        /// These four lists start empty rather than null, so callers can enumerate or add to them
        /// on a fresh User.
        /// </summary>
        public List<Company> LastSelectedReceivers { get; set; } = new List<Company>();
        public List<LabProfileMaterialClass> LastSelectedMaterialClasses { get; set; } = new List<LabProfileMaterialClass>();
        public List<LabProfileRestorationType> LastSelectedRestorationTypes { get; set; } = new List<LabProfileRestorationType>();
        public List<LabProfileShade> LastSelectedShades { get; set; } = new List<LabProfileShade>();
    }
}
