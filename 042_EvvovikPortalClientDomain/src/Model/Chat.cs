using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// The client's form of the server's wsChat (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class Chat : Entity
    {
        public DateTime CreationDate { get; set; }
        public MessagingUser Initiator { get; set; }
        public List<ChatMessage> Messages { get; set; } = new List<ChatMessage>();
        public List<File> Files { get; set; } = new List<File>();
        public List<UserGuid> ChatPartners { get; set; } = new List<UserGuid>();
        public Order ConnectedOrder { get; set; }
        public bool UserHasSeenChat { get; set; }
        public bool UserIsReceiverOfOrder { get; set; }
    }
}
