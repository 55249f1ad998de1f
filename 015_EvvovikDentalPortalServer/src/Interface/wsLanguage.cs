using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
	/// <summary>
	/// A language as a code and its display name.
	/// </summary>
	[DataContract]
	public class wsLanguage
	{
		[DataMember]
        public string Code { get; set; }

        [DataMember]
        public string Name { get; set; }
        // Members that 041's SoapServiceInterfaceProfile maps into the client's Company/Address/AssemblyFile.
        [DataMember]
        public System.Guid Guid { get; set; }
	}
}
