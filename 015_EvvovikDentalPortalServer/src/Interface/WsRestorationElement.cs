/*
 * Describes one tooth-level part of a restoration: the tooth as an int number, type, base type,
 * design mode, whether the preparation margin and base line are drawn, and free meta information.
 * Both drawn flags default to false when the sender leaves them out.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsRestorationElement
    {
        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public int ToothNumber { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string BaseType { get; set; }

        [DataMember]
        public string DesignMode { get; set; }

        [DataMember]
        public bool PreparationMarginDrawn { get; set; }

        [DataMember]
        public bool BaseLineDrawn { get; set; }

        [DataMember]
        public string MetaInfo { get; set; }
    }
}
