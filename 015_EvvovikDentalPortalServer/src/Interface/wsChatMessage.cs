/*
 * Describes one chat message and the receivers it is addressed to. A message refers to its sender,
 * chat, order and session by Guid values, while an attached file travels as a nested wsFile. Each
 * wsChatMessageReceiver pairs its own Uid with a receiver's Guid.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Evvovik.DentalPortal.Server.Interface
{
    [DataContract]
    public class wsChatMessage
    {
        [DataMember]
        public Guid Uid { get; set; }
        [DataMember]
        public string Text { get; set; }
        [DataMember]
        public Guid SenderUid { get; set; }
        [DataMember]
        public Guid ConnectedOrderUid { get; set; }
        [DataMember]
        public Guid SessionId { get; set; }
        [DataMember]
        public DateTime CreationDate { get; set; }
        [DataMember]
        public Guid ConnectedChat { get; set; }
        [DataMember]
        public wsFile ConnectedFile { get; set; }
        /// <summary>
        /// This flag is set on its own; nothing in this class keeps it in step with whether
        /// ConnectedFile is set.
        /// </summary>
        [DataMember]
        public bool HasFile { get; set; }
        [DataMember]
        public wsChatMessageType MessageType { get; set; }
        [DataMember]
        public List<wsChatMessageReceiver> ChatMessageReceivers { get; set; }
        [DataMember]
        public bool IsNotification { get; set; }
        [DataMember]
        public long OrderNumber { get; set; }

        /// <summary>
        /// Returns only the message text, so it yields null when Text was never assigned.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }

    [DataContract]
    public class wsChatMessageReceiver
    {
        [DataMember]
        public Guid Uid { get; set; }
        [DataMember]
        public Guid Receiver { get; set; }
    }
}
