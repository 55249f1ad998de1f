/*
 * Holds one comment on an order: its text, the title and name of the user who wrote it, and a
 * creation date. CreationDate is non-nullable, so an unset value serializes as DateTime.MinValue.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsOrderComment
    {
        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public string Comment { get; set; }

        [DataMember]
        public string UserTitle { get; set; }

        [DataMember]
        public string UserFirstName { get; set; }

        [DataMember]
        public string UserLastName { get; set; }

        [DataMember]
        public DateTime CreationDate { get; set; }
    }
}
