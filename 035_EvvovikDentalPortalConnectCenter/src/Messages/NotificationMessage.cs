namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages
{
    /// <summary>
    /// A notification shown to the user, with a title and its content.
    /// </summary>
    public class NotificationMessage : AbstractMessage
    {
        public NotificationMessage(object sender, string title, string content)
            : base(sender)
        {
            this.Title = title;
            this.Content = content;
        }

        public string Title { get; private set; }
        public string Content { get; private set; }
    }
}
