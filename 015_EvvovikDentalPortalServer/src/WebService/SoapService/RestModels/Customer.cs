/*
 * Customer (company) model used in REST results: contact data, addresses in the wsAddressForCreate
 * shape, locale settings, lab profile lists and the external partner link. It nests further
 * Customers through FavoriteLabs and User objects through ChatUserList, and User and Order hold
 * Customers in turn, so these types refer to one another and an instance graph can grow deep or
 * loop back.
 */
using System;
using System.Collections.Generic;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.Core.Converters;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class Customer
    {
        public Guid Uid { get; set; }

        public string CompanyName { get; set; }

        /// <summary>
        /// Both addresses use wsAddressForCreate here, while CustomerComplete uses wsAddress for
        /// the same two properties.
        /// </summary>
        public wsAddressForCreate BillingAddress { get; set; }

        public wsAddressForCreate ShippingAddress { get; set; }

        public string PhoneNumber { get; set; }

        public string FaxNumber { get; set; }

        public string EmailAddress { get; set; }

        public string Website { get; set; }

        public string LanguageCode { get; set; }

        public string TimezoneId { get; set; }

        public wsListrange Listrange { get; set; }

        public string InfiniDentUsername { get; set; }

        public string InfiniDentPassword { get; set; }

        public bool DownloadCaseFileSpeculative { get; set; }

        public wsCustomerState CustomerState { get; set; }

        public int TesterGroup { get; set; }

        public wsOnlineStates OnlineState { get; set; }

        public bool AnalyticsEnabled { get; set; }

        public Guid ExternalUid { get; set; }

        public bool AnonymizePatientByDefault { get; set; }


        public List<wsLabProfileMaterialClass> MaterialClasses { get; set; }

        public List<wsLabProfileRestorationType> RestorationTypes { get; set; }

        public List<wsLabProfileShade> Shades { get; set; }
        /// <summary>
        /// Holds the partner's name, internal name, external Guid and connection status as one
        /// nested object.
        /// </summary>
        public WsExternalPartner ExternalPartner { get; set; }
        // Members that 041's SoapServiceInterfaceProfile maps into the client's Company.
        public System.Collections.Generic.List<User> ChatUserList { get; set; }
        /// <summary>
        /// A list of the same Customer type, so each favourite lab can carry its own lists in turn.
        /// </summary>
        public System.Collections.Generic.List<Customer> FavoriteLabs { get; set; }
        public bool IsConnectionStatusValid { get; set; }
        public wsMarket Market { get; set; }
        public System.Collections.Generic.List<wsOffering> Offerings { get; set; }
        /// <summary>
        /// Nullable, so an unset count stays null and can be told apart from zero orders.
        /// </summary>
        public int? OrderCount { get; set; }
        public System.Collections.Generic.List<wsService> Services { get; set; }
        // Distance from the searching customer, mapped into the client's Company.
        public double Distance { get; set; }
    }
}
