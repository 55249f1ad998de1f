/*
 * Dentist record in its complete read form, with wsAddress addresses, market, state, favorite labs
 * and account settings. wsLabLockEntry carries it as its Dentist.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	[DataContract]
	public class wsDentistComplete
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

		[DataMember]
		public string FaxNumber { get; set; }

		[DataMember]
		public string EmailAddress { get; set; }

		[DataMember]
		public string Website { get; set; }

		[DataMember]
		public string Language { get; set; }

		[DataMember]
		public string LanguageCode { get; set; }

		[DataMember]
		public wsMarket Market { get; set; }

		[DataMember]
        public wsCustomerState CustomerState { get; set; }

        /// <summary>
        /// Each favorite lab is a full wsCustomerComplete, so serializing a dentist also serializes
        /// every listed lab's record.
        /// </summary>
        [DataMember]
        public List<wsCustomerComplete> FavoriteLabs { get; set; }
		
		[DataMember]
		public string TimezoneId { get; set; }

		[DataMember]
		public Int32? OrderCount { get; set; }

        [DataMember]
        public wsListrange Listrange { get; set; }

		[DataMember]
		public bool DownloadCaseFileSpeculative { get; set; }

		[DataMember]
		public int TesterGroup { get; set; }

		/// <summary>
		/// Guid.Empty when not set; no other member tells an unset value apart.
		/// </summary>
		[DataMember]
		public Guid ExternalUid { get; set; }

	}
}
