/*
 * Bundles one chat for transfer: its id, creation time, initiator, messages, attached files,
 * partner ids, linked order and a seen flag, each a data member.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsChat
    {
        /// <summary>
        /// Messages and ChatPartners start as empty lists, but Files stays null until assigned. The
        /// data contract serializer does not run constructors, so on a received chat each list
        /// holds only what the payload carried.
        /// </summary>
        public wsChat()
        {
            this.Messages = new List<wsChatMessage>();
            this.ChatPartners = new List<wsUserGuid>();
        }

        [DataMember]
        public Guid Uid { get; set; }

        [DataMember]
        public DateTime CreationDate { get; set; }

        [DataMember]
        public wsMessagingUser Initiator { get; set; }

        [DataMember]
        public List<wsChatMessage> Messages { get; set; }

        [DataMember]
        public List<wsFile> Files { get; set; }

        [DataMember]
        public List<wsUserGuid> ChatPartners { get; set; }

        [DataMember]
        public wsOrder ConnectedOrder { get; set; }

        [DataMember]
        public bool UserHasSeenChat { get; set; }
    }
}
