/*
 * Records one login's context: user and customer ids, username, login and logout times,
 * application and version, workstation and acquisition unit, each a data member.
 */
using System;
using System.Runtime.Serialization;
using System.ServiceModel;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsUserMetadata
    {
        [DataMember]
        public Guid Uid { get; set; }
        [DataMember]
        public Guid UserUid { get; set; }
        [DataMember]
        public Guid CustomerUid { get; set; }
        [DataMember]
        public string Username { get; set; }
        [DataMember]
        public DateTime LoginTime { get; set; }
        /// <summary>
        /// A non-nullable DateTime, so an unset logout time reads as DateTime.MinValue rather than
        /// null; test for that value, not for null.
        /// </summary>
        [DataMember]
        public DateTime LogoutTime { get; set; }
        [DataMember]
        public string Application { get; set; }
        [DataMember]
        public string ApplicationVersion { get; set; }
        [DataMember]
        public string WorkstationId { get; set; }
        [DataMember]
        public string AcquisitionUnit { get; set; }
    }
}
