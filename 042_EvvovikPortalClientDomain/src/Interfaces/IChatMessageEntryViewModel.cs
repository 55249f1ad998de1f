/*
 * One entry in a chat message list, bindable through INotifyPropertyChanged: flags tell own
 * messages, notifications and date separators apart, alongside text, nickname, timestamp, send
 * status and an optional attached file.
 */
using Evvovik.PortalClient.Domain.RuntimeData;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Evvovik.PortalClient.Domain.Interfaces
{
    public interface IChatMessageEntryViewModel : INotifyPropertyChanged
    {
        Guid Id { get; set; }
        bool IsOwnMessage { get; set; }
        bool IsNotification { get; set; }
        bool IsDateSeparator { get; set; }
        bool IsSendedSuccessful { get; set; }
        string MessageString { get; set; }
        string Nickname { get; set; }
        bool HasImageAttached { get; set; }
        bool IsTransparent { get; set; }
        Model.File AddedFile { get; set; }
        DateTime Timestamp { get; set; }
    }
}
