/*
 * Carries one chat message: its text, sender, receivers, optional file attachment, links to a chat
 * and an order, and flags for notifications and message kind. State lives in private fields
 * exposed by virtual properties, and every setter goes through the inherited setProperty.
 * Receivers are held as a list of ChatMessageReceiver entities, each naming one receiver Guid.
 * ToString flattens all of this, including each receiver's own ToString, into a single log line.
 */
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model.Enum;
using System;
using System.Collections.Generic;
using System.Text;

namespace Evvovik.PortalClient.Domain.Model
{
    public class ChatMessage : Entity
    {
        #region member vars

        /// <summary>
        /// The list is created up front so callers can add receivers without first assigning one.
        /// Replacing it through the setter swaps the whole list rather than merging it.
        /// </summary>
        private List<ChatMessageReceiver> chatMessageReceivers = new List<ChatMessageReceiver>();
        private Guid connectedChat = Guid.Empty;
        /// <summary>
        /// connectedFile starts as null and hasFile is a separate flag; nothing here sets one from
        /// the other, so HasFile can be true while ConnectedFile is still null.
        /// </summary>
        private File connectedFile;
        private Guid connectedOrderUid = Guid.Empty;
        /// <summary>
        /// The date starts at DateTime.MinValue and the ids at Guid.Empty, so a message that was
        /// never filled in shows these values in its log line.
        /// </summary>
        private DateTime creationDate = DateTime.MinValue;
        private bool hasFile;
        private bool isNotification;
        private ChatMessageType messageType = ChatMessageType.UserMessage;
        private long orderNumber;
        private Guid senderUid = Guid.Empty;
        private Guid sessionId = Guid.Empty;
        private string text = string.Empty;
        #endregion member vars

        #region properties

        public virtual List<ChatMessageReceiver> ChatMessageReceivers
        {
            get
            {
                return chatMessageReceivers;
            }
            set
            {
                setProperty(ref chatMessageReceivers, value, "ChatMessageReceivers");
            }
        }

        public virtual Guid ConnectedChat
        {
            get
            {
                return connectedChat;
            }
            set
            {
                setProperty(ref connectedChat, value, "ConnectedChat");
            }
        }

        public virtual File ConnectedFile
        {
            get
            {
                return connectedFile;
            }
            set
            {
                setProperty(ref connectedFile, value, "ConnectedFile");
            }
        }

        public virtual Guid ConnectedOrderUid
        {
            get
            {
                return connectedOrderUid;
            }
            set
            {
                setProperty(ref connectedOrderUid, value, "ConnectedOrderUid");
            }
        }

        public virtual DateTime CreationDate
        {
            get
            {
                return creationDate;
            }
            set
            {
                setProperty(ref creationDate, value, "CreationDate");
            }
        }

        public virtual bool HasFile
        {
            get
            {
                return hasFile;
            }
            set
            {
                setProperty(ref hasFile, value, "HasFile");
            }
        }

        public virtual bool IsNotification
        {
            get
            {
                return isNotification;
            }
            set
            {
                setProperty(ref isNotification, value, "IsNotification");
            }
        }
        public virtual ChatMessageType MessageType
        {
            get
            {
                return messageType;
            }
            set
            {
                setProperty(ref messageType, value, "MessageType");
            }
        }
        public virtual long OrderNumber
        {
            get
            {
                return orderNumber;
            }
            set
            {
                setProperty(ref orderNumber, value, "OrderNumber");
            }
        }

        public virtual Guid SenderUid
        {
            get
            {
                return senderUid;
            }
            set
            {
                setProperty(ref senderUid, value, "SenderUid");
            }
        }

        public virtual Guid SessionId
        {
            get
            {
                return sessionId;
            }
            set
            {
                setProperty(ref sessionId, value, "SessionId");
            }
        }

        public virtual string Text
        {
            get
            {
                return text;
            }
            set
            {
                setProperty(ref text, value, "Text");
            }
        }

        #endregion properties

        #region Methods

        public override string ToString()
        {
            // build string with tostring of the members
            StringBuilder sb = new StringBuilder();
            // string.Join calls ToString on each receiver, so two receivers nest as "Receiver = a
            // | ..., Receiver = b | ..." inside this entry. It throws ArgumentNullException if the
            // list was set to null.
            sb.AppendFormat("ChatMessageReceivers = {0} | ", string.Join(", ", chatMessageReceivers));
            sb.AppendFormat("ConnectedChat = {0} | ", ConnectedChat);
            // A null ConnectedFile formats as empty text. A set one inserts its full ToString,
            // which for an AssemblyFile includes its own base class text.
            sb.AppendFormat("ConnectedFile = {0} | ", ConnectedFile);
            sb.AppendFormat("ConnectedOrderUid = {0} | ", ConnectedOrderUid);
            // Only the date and Text go through ToLogString; the Guids, bools, enum and order
            // number use their default formatting.
            sb.AppendFormat("CreationDate = {0} | ", CreationDate.ToLogString());
            sb.AppendFormat("HasFile = {0} | ", HasFile);
            sb.AppendFormat("IsNotification = {0} | ", IsNotification);
            sb.AppendFormat("MessageType = {0} | ", MessageType);
            sb.AppendFormat("OrderNumber = {0} | ", OrderNumber);
            sb.AppendFormat("SenderUid = {0} | ", SenderUid);
            sb.AppendFormat("Text = {0} | ", Text.ToLogString());
            sb.AppendFormat("{0}", base.ToString());

            // return the final result
            return sb.ToString();
        }

        #endregion Methods
    }
}
