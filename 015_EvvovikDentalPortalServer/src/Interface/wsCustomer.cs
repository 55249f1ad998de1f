/*
 * Customer record exchanged with clients: contact and address data, account settings, state,
 * linked partner and market, and lists of chat users, favorite labs, offerings, services and
 * lab-profile choices such as material classes, restoration types and shades. No constructor fills
 * the lists, so each one is null until it is set or deserialized from a message that includes it.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsCustomer
    {
        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public string CompanyName { get; set; }

        [DataMember]
        public wsAddressForCreate BillingAddress { get; set; }

        [DataMember]
        public wsAddressForCreate ShippingAddress { get; set; }

        [DataMember]
        public string PhoneNumber { get; set; }

        [DataMember]
        public string FaxNumber { get; set; }

        [DataMember]
        public string EmailAddress { get; set; }

        [DataMember]
        public string Website { get; set; }

        [DataMember]
        public string LanguageCode { get; set; }

        [DataMember]
        public string TimezoneId { get; set; }

        [DataMember]
        public wsListrange Listrange { get; set; }

        [DataMember]
        public string InfiniDentUsername { get; set; }

        [DataMember]
        public string InfiniDentPassword { get; set; }

        [DataMember]
        public bool DownloadCaseFileSpeculative { get; set; }

        [DataMember]
        public wsCustomerState CustomerState { get; set; }

        [DataMember]
        public int TesterGroup { get; set; }

        [DataMember]
        public wsOnlineStates OnlineState { get; set; }

        [DataMember]
        public bool AnalyticsEnabled { get; set; }

        /// <summary>
        /// A Guid value type, so when it is not set it is Guid.Empty, not null.
        /// </summary>
        [DataMember]
        public Guid ExternalUid { get; set; }

        [DataMember]
        public bool AnonymizePatientByDefault { get; set; }
        // Members that 041's SoapServiceInterfaceProfile maps into the client's Company/Address/AssemblyFile.
        [DataMember]
        public string CustomerName { get; set; }

        [DataMember]
        public WsExternalPartner ExternalPartner { get; set; }

        [DataMember]
        public wsMarket Market { get; set; }

        /// <summary>
        /// Nullable, so a missing count stays null instead of reading as 0.
        /// </summary>
        [DataMember]
        public int? OrderCount { get; set; }

        /// <summary>
        /// Holds wsUserComplete items, whereas wsChatCustomer's ChatUserList holds wsUser.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<wsUserComplete> ChatUserList { get; set; }

        /// <summary>
        /// Favorite labs arrive as wsLab here, as wsCustomer in wsCustomerComplete and as
        /// wsCustomerComplete in wsDentistComplete, so mapping code must match the class in use.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<wsLab> FavoriteLabs { get; set; }

        [DataMember]
        public System.Collections.Generic.List<wsOffering> Offerings { get; set; }

        [DataMember]
        public System.Collections.Generic.List<wsService> Services { get; set; }

        [DataMember]
        public System.Collections.Generic.List<wsLabProfileMaterialClass> MaterialClasses { get; set; }

        [DataMember]
        public System.Collections.Generic.List<wsLabProfileRestorationType> RestorationTypes { get; set; }

        [DataMember]
        public System.Collections.Generic.List<wsLabProfileShade> Shades { get; set; }
        // Distance from the searching customer, which 041's profile maps into Company.
        [DataMember]
        public double Distance { get; set; }
    }
}
