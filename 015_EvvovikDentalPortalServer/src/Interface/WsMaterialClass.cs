/*
 * Names one material class, with a Name and a BaseName; wsLabProfileMaterialClass inherits these
 * members.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsMaterialClass
    {
        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string BaseName { get; set; }
    }
}
