/*
 * User account model: identity and contact fields, login and locale data, roles, signature
 * settings, market, and the last selected receivers and lab profile entries; it also holds the
 * user's Customer.
 */
using System;
using System.Collections.Generic;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class User
    {
        public Guid Uid { get; set; }

        public string Title { get; set; }

        public string Username { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// A single char, so any gender code stored here must fit one character.
        /// </summary>
        public char Gender { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        public string PhoneNumber { get; set; }

        public string EmailAddress { get; set; }

        public DateTime LastLogin { get; set; }

        public string Culture { get; set; }

        /// <summary>
        /// Named State here but UserState in UserComplete, so a copy that matches property names
        /// does not pair the two.
        /// </summary>
        public wsUserState State { get; set; }

        public List<wsRoleComplete> Roles { get; set; }

        public string Skypename { get; set; }

        public bool SavePasswordForSubmit { get; set; }

        /// <summary>
        /// Nullable Guid, so null when no favourite receiver is stored.
        /// </summary>
        public Guid? LastSelectedFavoriteReceiverId { get; set; }

        public Guid AvatarGuid { get; set; }

        public string Nickname { get; set; }

        public bool? UseSignature { get; set; }

        public string SignatureText { get; set; }

        public Guid? SignatureFileUid { get; set; }

        public Guid? SignatureCertificateUid { get; set; }

        public string SignatureCertificatePassword { get; set; }

        public wsMarket Market { get; set; }

        /// <summary>
        /// These Customers can themselves hold users and customers, so the data can nest deeply.
        /// </summary>
        public List<Customer> LastSelectedReceivers { get; set; }

        public List<wsLabProfileMaterialClass> LastSelectedMaterialClasses { get; set; }

        public List<wsLabProfileRestorationType> LastSelectedRestorationTypes { get; set; }

        public List<wsLabProfileShade> LastSelectedShades { get; set; }
        // Members that 041's SoapServiceInterfaceProfile maps into the client's User.
        public Customer Customer { get; set; }
        /// <summary>
        /// Language has no member of the same name in UserComplete, which uses LanguageCode
        /// instead.
        /// </summary>
        public string Language { get; set; }
        public wsListrange Listrange { get; set; }
        public string Timezone { get; set; }
    }
}
