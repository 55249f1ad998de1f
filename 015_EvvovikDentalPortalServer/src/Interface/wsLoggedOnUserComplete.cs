/*
 * Extends the staff user record with session details; because it derives from wsStaffUserComplete,
 * every base data member is serialized along with these.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsLoggedOnUserComplete : wsStaffUserComplete
    {
        [DataMember]
        public int SessionCount { get; set; }
        /// <summary>
        /// Nullable, so a record may carry no login, activity or user time.
        /// </summary>
        [DataMember]
        public DateTime? LoginTime { get; set; }
        [DataMember]
        public DateTime? LastActivity { get; set; }
        [DataMember]
        public string Country { get; set; }
        [DataMember]
        public DateTime? UserTime { get; set; }
        [DataMember]
        public string IPAddress { get; set; }
    }
}
