/*
 * Service with a Uid and a name, listed under Services in wsCustomer and wsCustomerComplete.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
	[DataContract]
	public class wsService
	{
		[DataMember]
		public Guid Uid { get; set; }

		[DataMember]
		public string Name { get; set; }
	}
}
