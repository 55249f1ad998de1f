/*
 * Wraps a user Guid and gives it value equality on Uid.
 */
using System;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsUserGuid
    {
        /// <summary>
        /// Unique ID
        /// </summary>
        [DataMember]
        public Guid Uid { get; set; }

        /// <summary>
        /// Two instances with the same Uid are equal, so Contains or Remove on ChatPartners matches
        /// by id; null or an object of another type gives false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (!(obj is wsUserGuid))
                return false;

            var otherUser = (wsUserGuid)obj;

            return this.Uid == otherUser.Uid;
        }

        /// <summary>
        /// Matches Equals, so a HashSet or Distinct keeps one entry per Uid.
        /// </summary>
        public override int GetHashCode()
        {
            return Uid.GetHashCode();
        }
    }
}
