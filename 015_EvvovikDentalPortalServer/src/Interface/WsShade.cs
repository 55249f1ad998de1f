/*
 * Describes one shade as a guide, a base guide and a color string, each identified by a Uid.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsShade
    {
        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public string Guide { get; set; }

        [DataMember]
        public string BaseGuide { get; set; }

        [DataMember]
        public string Color { get; set; }
    }
}
