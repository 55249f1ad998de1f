/*
 * Extends wsShade with one serialized int, NovaBlockDbId.
 */
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsLabProfileShade : wsShade
    {
        [DataMember]
        public int NovaBlockDbId { get; set; }
    }
}
