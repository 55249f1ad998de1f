/*
 * Extends wsMaterialClass with an AlwaysSelected flag and a NovaBlockDbId, both serialized along
 * with the inherited members.
 */
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsLabProfileMaterialClass : wsMaterialClass
    {
        [DataMember]
        public bool AlwaysSelected { get; set; }

        [DataMember]
        public int NovaBlockDbId { get; set; }
    }
}
