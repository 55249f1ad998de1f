/*
 * Customer record in its complete read form: addresses as wsAddress rather than the create-style
 * wsAddressForCreate, plus market, state, offerings, services, favorite labs, settings and
 * distance. Unlike wsCustomer it has no chat user list, external partner or lab-profile lists.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
	using System;
	using System.Collections.Generic;
	using System.Runtime.Serialization;

	[DataContract]
	public class wsCustomerComplete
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

		/// <summary>
		/// Sent alongside LanguageCode; nothing here keeps the two in agreement, so whoever fills
		/// the record sets both.
		/// </summary>
		[DataMember]
		public string Language { get; set; }

		[DataMember]
		public string LanguageCode { get; set; }

		[DataMember]
		public wsMarket Market { get; set; }

		[DataMember]
		public wsCustomerState CustomerState { get; set; }

		[DataMember]
        public List<wsOffering> Offerings { get; set; }

        [DataMember]
        public List<wsCustomer> FavoriteLabs { get; set; }
		
		[DataMember]
        public List<wsService> Services { get; set; }

		[DataMember]
		public string TimezoneId { get; set; }

		[DataMember]
		public Int32? OrderCount { get; set; }

        [DataMember]
        public wsListrange Listrange { get; set; }

		[DataMember]
		public bool DownloadCaseFileSpeculative { get; set; }

		[DataMember]
		public string InfiniDentUsername { get; set; }

		[DataMember]
		public string InfiniDentPassword { get; set; }

		/// <summary>
		/// Plain double, so it is 0 when not set; a true distance of 0 and an unset one look the
		/// same.
		/// </summary>
		[DataMember]
		public double Distance { get; set; }

		[DataMember]
		public int TesterGroup { get; set; }

        [DataMember]
        public bool AnonymizePatientByDefault { get; set; }

    }
}
