using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
	/// <summary>
	/// A restoration type that has an internal name and a separate display text.
	/// </summary>
	[DataContract]
    public class wsRestorationType
    {
        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string DisplayName { get; set; }
        // The identifier that 041's profile maps into RestorationType.Uid.
        [DataMember]
        public System.Guid Uid { get; set; }
	}
}
