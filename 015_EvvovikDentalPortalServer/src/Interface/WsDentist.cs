/*
 * Describes one dentist customer for the service contract: identity, contact and locale settings,
 * account flags and state, plus nested addresses, market, labs, offerings, services and lab
 * profile lists. Only the DataMember properties are serialized, and here that is every property.
 * No constructor fills the lists, so each one is null unless the sender sets it. Billing and
 * shipping addresses are separate wsAddress objects, so they are serialized as two independent
 * copies even when they hold the same address.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsDentist
    {
        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public string CompanyName { get; set; }

        [DataMember]
        public wsAddress BillingAddress { get; set; }

        [DataMember]
        public wsAddress ShippingAddress { get; set; }

        [DataMember]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// ExternalUid is a non-nullable Guid, so a dentist without an external link carries
        /// Guid.Empty here.
        /// </summary>
        [DataMember]
        public Guid ExternalUid { get; set; }
        // Members that 041's SoapServiceInterfaceProfile maps into the client's Company/Address/AssemblyFile.
        [DataMember]
        public string CustomerName { get; set; }

        [DataMember]
        public string EmailAddress { get; set; }

        [DataMember]
        public string FaxNumber { get; set; }

        [DataMember]
        public string Website { get; set; }

        [DataMember]
        public string Language { get; set; }

        [DataMember]
        public string TimezoneId { get; set; }

        /// <summary>
        /// Listrange, CustomerState, OnlineState and Market are typed by contracts that are not
        /// defined here; this class only carries them.
        /// </summary>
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

        [DataMember]
        public bool AlwaysAnonymize { get; set; }

        [DataMember]
        public wsMarket Market { get; set; }

        /// <summary>
        /// Nullable, so a sender can leave the count out entirely, which reads differently from a
        /// count of 0.
        /// </summary>
        [DataMember]
        public int? OrderCount { get; set; }

        [DataMember]
        public System.Collections.Generic.List<wsUserComplete> ChatUserList { get; set; }

        /// <summary>
        /// FavoriteLabs holds wsLab objects, which have a FavoriteLabs list of their own, so the
        /// serialized form can nest labs inside labs to whatever depth the sender builds.
        /// </summary>
        [DataMember]
        public System.Collections.Generic.List<wsLab> FavoriteLabs { get; set; }

        [DataMember]
        public System.Collections.Generic.List<wsOffering> Offerings { get; set; }

        [DataMember]
        public System.Collections.Generic.List<wsService> Services { get; set; }

        [DataMember]
        public WsExternalPartner ExternalPartner { get; set; }

        /// <summary>
        /// MaterialClasses, RestorationTypes and Shades use the lab profile variants, which add
        /// NovaBlockDbId and, for material classes, AlwaysSelected to the base contracts.
        /// </summary>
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
