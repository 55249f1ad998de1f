/*
 * Lab record flattened for lists, with the same Owner_Field address layout as wsFlatDentist
 * (region and country as names). It adds a geo-data flag, a string member GetXForEmptyGeoData and
 * the external partner's Uid in place of a nested partner object.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
	using System;
	using System.Runtime.Serialization;
	
	[DataContract]
	public class wsFlatLab
	{
		[DataMember]
		public Guid Uid { get; set; }

		[DataMember]
		public string CompanyName { get; set; }

		[DataMember]
		public string BillingAddress_Address1 { get; set; }

		[DataMember]
		public string BillingAddress_Address2 { get; set; }

		[DataMember]
		public string BillingAddress_City { get; set; }

		[DataMember]
		public string BillingAddress_ZipCode { get; set; }

		[DataMember]
		public string BillingAddress_RegionName { get; set; }

		[DataMember]
		public string BillingAddress_CountryName { get; set; }

        [DataMember]
        public string ShippingAddress_Recipient { get; set; }

        [DataMember]
        public string ShippingAddress_Address1 { get; set; }

        [DataMember]
        public string ShippingAddress_Address2 { get; set; }

        [DataMember]
        public string ShippingAddress_City { get; set; }

        [DataMember]
        public string ShippingAddress_ZipCode { get; set; }

        [DataMember]
        public string ShippingAddress_RegionName { get; set; }

        [DataMember]
        public string ShippingAddress_CountryName { get; set; }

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
		public string Market_Name { get; set; }

		[DataMember]
		public wsCustomerState CustomerState { get; set; }

        [DataMember]
        public string TimezoneId { get; set; }

		/// <summary>
		/// Nullable count; null when not set rather than 0.
		/// </summary>
		[DataMember]
		public Int32? OrderCount { get; set; }

        /// <summary>
        /// Sent as its own flag because this record carries no coordinates a client could test; as
        /// a plain bool it is false when not sent.
        /// </summary>
        [DataMember]
        public bool GeoDataIsEmpty {get; set;}

	    [DataMember]
		public string GetXForEmptyGeoData { get; set; }

        [DataMember]
        public wsListrange Listrange { get; set; }

        /// <summary>
        /// Only the partner's Guid is sent, not a WsExternalPartner object as in wsCustomer; it is
        /// Guid.Empty when not set.
        /// </summary>
        [DataMember]
        public Guid ExternalPartnerUid { get; set; }

    }
}
