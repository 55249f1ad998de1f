/*
 * Internal message carrying a problem's title and description, along with the sender and timestamp
 * set by the base class.
 */
namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages
{
    internal class ProblemMessage : AbstractMessage
    {
        public string Title { get; private set; }
        public string Description { get; private set; }

        public ProblemMessage(object sender, string title, string description)
            : base(sender)
        {
            this.Title = title;
            this.Description = description;
        }
    }
}
