/*
 * Wraps a single receiver Guid as an Entity, so a ChatMessage can hold one per recipient in its
 * receiver list.
 */
using Evvovik.PortalClient.Domain.Helper;
using System;

namespace Evvovik.PortalClient.Domain.Model
{
    public class ChatMessageReceiver : Entity
    {
        #region member vars

        private Guid receiver = Guid.Empty;

        #endregion member vars

        #region properties

        public virtual Guid Receiver
        {
            get
            {
                return receiver;
            }
            set
            {
                setProperty(ref receiver, value, "Receiver");
            }
        }

        #endregion properties

        /// <summary>
        /// Yields "Receiver = &lt;guid&gt; | " plus the base text; ChatMessage joins several of
        /// these with ", ".
        /// </summary>
        public override string ToString()
        {
            // build string with tostring of the members
            return string.Format("Receiver = {0} | {1}", Receiver, base.ToString());
        }
    }
}
