/*
 * Describes an address sent with a customer or dentist record: postal fields, region and country
 * codes, and a location given both as a GeoCoordinates string and as separate Longitude/Latitude
 * numbers.
 */
namespace Evvovik.DentalPortal.Server.Interface
{
	using System;
	using System.Runtime.Serialization;

	[DataContract]
	public class wsAddressForCreate
	{
		[DataMember]
		public Guid Uid { get; set; }

		[DataMember]
		public string Recipient { get; set; }

		[DataMember]
		public string Address1 { get; set; }

		[DataMember]
		public string Address2 { get; set; }

		[DataMember]
		public string ZipCode { get; set; }

		[DataMember]
		public string City { get; set; }

		[DataMember]
		public string RegionCode { get; set; }

		[DataMember]
		public string CountryCode { get; set; }

		[DataMember]
		public string GeoCoordinates { get; set; }

		/// <summary>
		/// Doubles default to 0 when absent, so an omitted coordinate reads as 0 rather than as
		/// missing.
		/// </summary>
		[DataMember]
	    public double Longitude { get; set; }

	    [DataMember]
	    public double Latitude { get; set; }
		// Members that 041's SoapServiceInterfaceProfile maps into the client's Company/Address/AssemblyFile.
		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public string LocalizedAddress { get; set; }
    }
}
