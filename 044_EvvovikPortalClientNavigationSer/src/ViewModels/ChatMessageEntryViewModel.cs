/*
 * Holds one bindable row of the chat message list. Each property setter goes through setProperty,
 * so views see changes. The constructor for a loaded ChatMessage fills five fields directly,
 * before anything is bound. The rest are left for the caller to set through the properties:
 * own-message and date-separator flags, nickname, attachment, transparency, avatar and client id.
 */
using System;
using System.Windows.Media.Imaging;
using Evvovik.PortalClient.Domain;
using Evvovik.PortalClient.Domain.Interfaces;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using File = Evvovik.PortalClient.Domain.Model.File;

namespace Evvovik.PortalClient.NavigationService.ViewModels
{
    /// <summary>
    /// One entry of the chat's message list: a message, a notification or a date separator.
    /// </summary>
    public class ChatMessageEntryViewModel : ViewModelBase, IChatMessageEntryViewModel
    {
        /// <summary>
        /// Backing fields for the properties below; each is written only through setProperty,
        /// except in the message constructor.
        /// </summary>
        private Guid id;
        private Guid clientIdentificationId;
        private Guid senderUid;
        private bool isOwnMessage;
        private bool isNotification;
        private bool isDateSeparator;
        private bool isSendedSuccessful;
        private string messageString;
        private string nickname;
        private bool hasImageAttached;
        private bool isTransparent;
        private File addedFile;
        private DateTime timestamp;
        private BitmapImage avatarImage;

        /// <summary>
        /// Creates an empty entry, for example a date separator, whose fields keep their defaults
        /// until set.
        /// </summary>
        public ChatMessageEntryViewModel(IMessageHandler messageHandler, IRuntimeData runtimeData) : base(runtimeData, messageHandler)
        {
        }

        /// <summary>
        /// Takes id, sender, text, notification flag and creation date from a loaded message.
        /// </summary>
        public ChatMessageEntryViewModel(ChatMessage message, IMessageHandler messageHandler, IRuntimeData runtimeData) : this(messageHandler, runtimeData)
        {
            // Fields are set directly rather than through the properties, so no change
            // notifications are raised while the entry is built.
            id = message.Uid;
            senderUid = message.SenderUid;
            messageString = message.Text;
            isNotification = message.IsNotification;
            timestamp = message.CreationDate;
        }

        /// <summary>
        /// Each setter delegates to the inherited setProperty with the backing field.
        /// </summary>
        public Guid Id { get => id; set => setProperty(ref id, value); }
        public Guid ClientIdentificationId { get => clientIdentificationId; set => setProperty(ref clientIdentificationId, value); }
        public Guid SenderUid { get => senderUid; set => setProperty(ref senderUid, value); }
        public bool IsOwnMessage { get => isOwnMessage; set => setProperty(ref isOwnMessage, value); }
        public bool IsNotification { get => isNotification; set => setProperty(ref isNotification, value); }
        public bool IsDateSeparator { get => isDateSeparator; set => setProperty(ref isDateSeparator, value); }
        public bool IsSendedSuccessful { get => isSendedSuccessful; set => setProperty(ref isSendedSuccessful, value); }
        public string MessageString { get => messageString; set => setProperty(ref messageString, value); }
        public string Nickname { get => nickname; set => setProperty(ref nickname, value); }
        public bool HasImageAttached { get => hasImageAttached; set => setProperty(ref hasImageAttached, value); }
        public bool IsTransparent { get => isTransparent; set => setProperty(ref isTransparent, value); }
        public File AddedFile { get => addedFile; set => setProperty(ref addedFile, value); }
        public DateTime Timestamp { get => timestamp; set => setProperty(ref timestamp, value); }
        public BitmapImage AvatarImage { get => avatarImage; set => setProperty(ref avatarImage, value); }
    }
}
