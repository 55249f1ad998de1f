/*
 * Describes one restoration in an order: type and base type as strings, material, material class,
 * final and stump shades, a sort position, free meta information and the per-tooth elements it
 * consists of. Both shades are full wsShade objects, so each is serialized on its own;
 * RestorationElements is null unless the sender fills it.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsRestoration
    {
        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public string BaseType { get; set; }

        [DataMember]
        public wsMaterial Material { get; set; }

        [DataMember]
        public wsMaterialClass MaterialClass { get; set; }

        [DataMember]
        public wsShade FinalShade { get; set; }

        [DataMember]
        public wsShade StumpShade { get; set; }

        [DataMember]
        public int SortOrder { get; set; }

        [DataMember]
        public List<wsRestorationElement> RestorationElements { get; set; }

        [DataMember]
        public string MetaInfo { get; set; }
    }
}
