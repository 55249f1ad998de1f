/*
 * Chat model bundling the chat's Guid, creation time, initiating user, messages, files and
 * partners with the linked order, plus flags about the user viewing it.
 */
using System;
using System.Collections.Generic;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class Chat
    {
        public Guid Uid { get; set; }

        public DateTime CreationDate { get; set; }

        public MessagingUser Initiator { get; set; }

        public List<wsChatMessage> Messages { get; set; }

        public List<wsFile> Files { get; set; }

        public List<wsUserGuid> ChatPartners { get; set; }

        /// <summary>
        /// Holds a full Order, which embeds purchaser and receiver Customer objects, so one chat
        /// carries that whole order graph.
        /// </summary>
        public Order ConnectedOrder { get; set; }

        public bool UserHasSeenChat { get; set; }
        // Mapped by 041's SoapServiceInterfaceProfile into the client's Chat.
        public bool UserIsReceiverOfOrder { get; set; }
    }
}
