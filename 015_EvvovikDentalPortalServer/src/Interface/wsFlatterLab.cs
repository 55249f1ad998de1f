/*
 * Flatter lab record with billing address only, giving the country both as BillingAddress_Country
 * and as BillingAddress_CountryCode. It also has a region code, float coordinates, contact data,
 * state, approval state and an order count.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsFlatterLab
    {
        [DataMember]
        public Guid Uid { get; set; }

        /// <summary>
        /// Non-nullable, so an unset value goes out as DateTime.MinValue.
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

        /// <summary>
        /// Float coordinates that are 0 when not set, so an unset point and the point at 0,0 look
        /// the same.
        /// </summary>
        [DataMember]
        public float BillingAddress_Longitude { get; set; }

        [DataMember]
        public float BillingAddress_Latitude { get; set; }

        /// <summary>
        /// Sent next to BillingAddress_Country; nothing here ties the two together, so both must be
        /// filled from the same address.
        /// </summary>
        [DataMember]
        public string BillingAddress_CountryCode { get; set; }

        [DataMember]
        public string BillingAddress_RegionCode { get; set; }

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
		public string GetXForEmptyGeoData { get; set; }

        [DataMember]
        public wsListrange Listrange { get; set; }
    }
}
