/*
 * Base for messages: records the sender and a creation timestamp.
 */
using System;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient.Messages
{
    public abstract class AbstractMessage
    {
        protected AbstractMessage(object sender)
        {
            // Local time at construction; Date stays writable afterwards, Sender does not.
            this.Date = DateTime.Now;
            this.Sender = sender;
        }

        public object Sender { get; private set; }

        public DateTime Date { get; set; }
    }
}
