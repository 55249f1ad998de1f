/*
 * Extends wsUserComplete with an online state, serialized as one extra data member.
 */
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsMessagingUser : wsUserComplete
    {
        public wsMessagingUser()
        {
        }

        [DataMember]
        public wsOnlineStates OnlineState { get; set; }
    }
}
