/*
 * Market sent to clients with its name, two feature switches, and its regions and countries.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{    
    [DataContract]
    public class wsMarket
	{
		[DataMember]
		public Guid Uid { get; set; }

		[DataMember]
		public string Name { get; set; }

		[DataMember]
		public bool EnableGermanInsuranceSelect { get; set; }

		[DataMember]
		public bool EnablePrivacyPolicy { get; set; }
		
		/// <summary>
		/// No constructor fills these lists, so they are null unless set.
		/// </summary>
		[DataMember]
		public List<wsRegion> Regions { get; set; }

		[DataMember]
		public List<wsCountry> Countries { get; set; }
	}
}
