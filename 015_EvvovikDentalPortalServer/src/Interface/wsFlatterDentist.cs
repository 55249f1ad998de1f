/*
 * Flatter dentist record with billing address fields only, given as a single country string, a
 * region code and float coordinates. It also carries contact data, state, approval state and an
 * order count.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
	using System;
	using System.Runtime.Serialization;

	[DataContract]
	public class wsFlatterDentist
	{
		[DataMember]
		public Guid Uid { get; set; }

		/// <summary>
		/// Unlike in wsFlatDentist this is not nullable, so an unset date serializes as
		/// DateTime.MinValue.
		/// </summary>
		[DataMember]
		public DateTime CreationDate { get; set; }

		[DataMember]
		public string CompanyName { get; set; }

		[DataMember]
		public string BillingAddress_Address { get; set; }

		[DataMember]
		public string BillingAddress_Address2 { get; set; }

		[DataMember]
		public string BillingAddress_City { get; set; }

		[DataMember]
		public string BillingAddress_ZipCode { get; set; }

		[DataMember]
		public string BillingAddress_Country { get; set; }

        [DataMember]
        public string BillingAddress_RegionCode { get; set; }

        /// <summary>
        /// float, not double as in wsAddressForCreate, so coordinates copied from there lose
        /// precision beyond about seven significant digits.
        /// </summary>
        [DataMember]
        public float BillingAddress_Longitude { get; set; }

	    [DataMember]
		public float BillingAddress_Latitude { get; set; }

		[DataMember]
		public string PhoneNumber { get; set; }

		[DataMember]
		public string FaxNumber { get; set; }

		[DataMember]
		public string EmailAddress { get; set; }

		[DataMember]
		public string Website { get; set; }

		[DataMember]
		public wsCustomerState CustomerState { get; set; }

		[DataMember]
        public wsApprovalStates ApprovalState { get; set; }

		[DataMember]
		public Int32? OrderCount { get; set; }

        [DataMember]
        public wsListrange Listrange { get; set; }

    }
}
