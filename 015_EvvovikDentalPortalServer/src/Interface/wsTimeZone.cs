/*
 * Time zone id plus its display text; customer records keep only the id, as TimezoneId.
 */
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
	[DataContract]
	public class wsTimeZone
	{
		[DataMember]
		public string TimeZoneId { get; set; }

		[DataMember]
		public string TimeZoneDisplayName { get; set; }
	}
}
