/*
 * Input shape for creating a dentist: contact data, wsAddressForCreate addresses, language, time
 * zone and settings, with no state, market or counts.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
	using System;
	using System.Runtime.Serialization;
	
	[DataContract]
	public class wsDentistForCreate
    {
		/// <summary>
		/// A Guid, so it is Guid.Empty if the client leaves it out.
		/// </summary>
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
		public bool DownloadCaseFilesSpeculative { get; set; }

		/// <summary>
		/// An int, so it is 0 when not sent.
		/// </summary>
		[DataMember]
		public int TesterGroup { get; set; }	
}
}
