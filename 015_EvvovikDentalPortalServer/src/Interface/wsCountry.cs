using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
	/// <summary>
	/// A country as a code and its display name.
	/// </summary>
	[DataContract]
	public class wsCountry
	{
        [DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Name { get; set; }
    }
}
