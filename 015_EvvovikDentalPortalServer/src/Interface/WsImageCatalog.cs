/*
 * Describes one image catalog entry: an id, a sort position and its text.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsImageCatalog
    {
        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public int SortOrder { get; set; }

        [DataMember]
        public string Text { get; set; }
    }
}
