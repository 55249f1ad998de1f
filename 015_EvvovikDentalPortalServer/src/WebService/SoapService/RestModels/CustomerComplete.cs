/*
 * Fuller customer model than Customer: its addresses use wsAddress, it adds Language beside
 * LanguageCode, and favourite customers live in FavoriteReceivers instead of FavoriteLabs. Most
 * other members share Customer's names and types, including the lab profile lists and the external
 * partner link.
 */
using System;
using System.Collections.Generic;
using Convert = System.Convert;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class CustomerComplete
    {
        public Guid Uid { get; set; }

        public string CompanyName { get; set; }

        public wsAddress BillingAddress { get; set; }

        public wsAddress ShippingAddress { get; set; }

        public string PhoneNumber { get; set; }

        public string FaxNumber { get; set; }

        public string EmailAddress { get; set; }

        public string Website { get; set; }

        public string Language { get; set; }

        public string LanguageCode { get; set; }

        public wsMarket Market { get; set; }

        public wsCustomerState CustomerState { get; set; }

        public List<wsOffering> Offerings { get; set; }

        /// <summary>
        /// Holds Customer rather than CustomerComplete, so each favourite receiver is the lighter
        /// model with its own nested lists.
        /// </summary>
        public List<Customer> FavoriteReceivers { get; set; }

        public List<wsService> Services { get; set; }

        public string TimezoneId { get; set; }

        /// <summary>
        /// Nullable so an unset count stays null instead of reading as zero.
        /// </summary>
        public int? OrderCount { get; set; }

        public wsListrange Listrange { get; set; }

        public bool DownloadCaseFileSpeculative { get; set; }

        public string InfiniDentUsername { get; set; }

        public string InfiniDentPassword { get; set; }

        public double Distance { get; set; }

        public int TesterGroup { get; set; }

        public bool AnonymizePatientByDefault { get; set; }


        public Guid ExternalUid { get; set; }


        public List<wsLabProfileMaterialClass> MaterialClasses { get; set; }

        public List<wsLabProfileRestorationType> RestorationTypes { get; set; }

        public List<wsLabProfileShade> Shades { get; set; }
        public WsExternalPartner ExternalPartner { get; set; }
        // Members that 041's SoapServiceInterfaceProfile maps into the client's Company.
        public bool AnalyticsEnabled { get; set; }
        /// <summary>
        /// User entries can themselves hold a Customer, so this list can nest company data again.
        /// </summary>
        public System.Collections.Generic.List<User> ChatUserList { get; set; }
        public bool IsConnectionStatusValid { get; set; }
        public wsOnlineStates OnlineState { get; set; }
    }
}
