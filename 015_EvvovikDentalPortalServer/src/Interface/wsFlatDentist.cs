/*
 * Dentist record flattened for lists: instead of nested address and market objects it carries
 * their fields as separate strings named Owner_Field, with region and country sent as names rather
 * than codes. Nested types remain only for the customer state and the list range.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
	using System;
	using System.Runtime.Serialization;

	[DataContract]
	public class wsFlatDentist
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

		/// <summary>
		/// Only the shipping side has a Recipient field; the billing side has none.
		/// </summary>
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
		/// Nullable, so an absent count stays null rather than becoming 0.
		/// </summary>
		[DataMember]
		public Int32? OrderCount { get; set; }

        [DataMember]
        public wsListrange Listrange { get; set; }

		/// <summary>
		/// Nullable, so a record with no creation date serializes as null instead of
		/// DateTime.MinValue.
		/// </summary>
		[DataMember]
		public DateTime? CreationDate { get; set; }
    }
}
