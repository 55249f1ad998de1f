/*
 * User model returned by logins and used as the base of MessagingUser: account, contact and locale
 * fields, roles, signature settings, the user's Customer and recent selections.
 */
using System;
using System.Collections.Generic;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class UserComplete
    {
        public Guid Uid { get; set; }

        public string Title { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        public char Gender { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string PhoneNumber { get; set; }

        public string EmailAddress { get; set; }

        public DateTime LastLogin { get; set; }

        public string Culture { get; set; }

        /// <summary>
        /// Called UserState here but State in User, so name-based copying between the two does not
        /// pair them.
        /// </summary>
        public wsUserState UserState { get; set; }

        public List<wsRoleComplete> Roles { get; set; }

        public string Timezone { get; set; }

        /// <summary>
        /// Nullable here, while Listrange in User is declared without the question mark.
        /// </summary>
        public wsListrange? Listrange { get; set; }

        public string LanguageCode { get; set; }

        public string Skypename { get; set; }

        /// <summary>
        /// The Customer can carry ChatUserList and FavoriteLabs, so a user's data can nest further
        /// users and customers.
        /// </summary>
        public Customer Customer { get; set; }

        public Guid AvatarGuid { get; set; }

        public bool SavePasswordForSubmit { get; set; }

        /// <summary>
        /// Nullable Guid, so null when no favourite receiver is stored.
        /// </summary>
        public Guid? LastSelectedFavoriteReceiverId { get; set; }

        public string Nickname { get; set; }

        public bool? UseSignature { get; set; }

        public string SignatureText { get; set; }

        public Guid? SignatureFileUid { get; set; }

        public Guid? SignatureCertificateUid { get; set; }

        public string SignatureCertificatePassword { get; set; }

        public List<Customer> LastSelectedReceivers { get; set; }

        public List<wsLabProfileMaterialClass> LastSelectedMaterialClasses { get; set; }

        public List<wsLabProfileRestorationType> LastSelectedRestorationTypes { get; set; }

        public List<wsLabProfileShade> LastSelectedShades { get; set; }
        // Mapped by 041's profile into the client's User.
        public wsMarket Market { get; set; }
    }
}
