using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    /// <summary>
    /// Lab with its profile lists. Each list may be null when the sender does not fill it.
    /// </summary>
    [DataContract]
    public class wsLab
    {
        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public string CompanyName { get; set; }

        [DataMember]
        public List<wsLabProfileMaterialClass> MaterialClasses { get; set; }

        [DataMember]
        public List<wsLabProfileRestorationType> RestorationTypes { get; set; }

        [DataMember]
        public List<wsLabProfileShade> Shades { get; set; }

        [DataMember]
        public Guid ExternalUid { get; set; }

        /// <summary>
        /// Named with a capital Ws, unlike the other types here.
        /// </summary>
        [DataMember]
        public WsExternalPartner ExternalPartner { get; set; }
    }
}
