/*
 * Carries one postal address as a WCF data contract, with an optional company name, geographic
 * coordinates and a ready-made display string. Every property is a DataMember, so all of them are
 * serialized.
 */
using System;
using System.Runtime.Serialization;
using System.Web;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class moAddress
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
        /// Longitude and Latitude are plain doubles, not nullable, so an address sent without
        /// coordinates deserializes with both at 0.
        /// </summary>
        [DataMember]
        public double Longitude { get; set; }

        [DataMember]
        public double Latitude { get; set; }

        /// <summary>
        /// LocalizedString is just another serialized string, and nothing in this class builds it
        /// from the other fields.
        /// </summary>
        [DataMember]
        public string LocalizedString { get; set; }

    }
}
