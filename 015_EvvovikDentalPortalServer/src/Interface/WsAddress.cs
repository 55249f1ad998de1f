/*
 * Holds one postal address for the service contract: recipient and company lines, two street
 * lines, city, region and country (each as a name plus a code), a geographic position and a
 * display string. Every property is a DataMember, so the data contract serializer writes all of
 * them.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsAddress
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
        public string Region { get; set; }

        [DataMember]
        public string RegionCode { get; set; }

        [DataMember]
        public string Country { get; set; }

        [DataMember]
        public string CountryCode { get; set; }

        [DataMember]
        public string CompanyName { get; set; }

        /// <summary>
        /// Longitude and Latitude are plain doubles, so an address sent without a position carries
        /// 0 for both rather than an absent value.
        /// </summary>
        [DataMember]
        public double Longitude { get; set; }

        [DataMember]
        public double Latitude { get; set; }

        [DataMember]
        public string LocalizedAddressString { get; set; }
    }
}
