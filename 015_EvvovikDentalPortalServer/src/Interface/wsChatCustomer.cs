/*
 * Customer record that also carries the users attached to it for chat, as a list of wsUser. Its
 * addresses use the create-style wsAddressForCreate shape.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsChatCustomer
    {
        /// <summary>
        /// DataContractSerializer does not run constructors, so a deserialized instance whose
        /// message lacks ChatUserList gets null here, not an empty list; the empty list is only
        /// there for objects created with new.
        /// </summary>
        public wsChatCustomer() {
            ChatUserList = new List<wsUser>();
        }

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
        public List<wsUser> ChatUserList { get; set; }
    }
}
