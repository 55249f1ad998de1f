/*
 * Extends User with an online state that notifies on change and an Avatar image that does not,
 * being an auto-property; ToString puts the online state before User's own text.
 */
using System.Windows.Media.Imaging;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model {
    public class MessagingUser : User {
        private OnlineStates onlineState;
        public virtual OnlineStates OnlineState {
            get {
                return onlineState;
            }
            set {
                this.setProperty(ref onlineState, value, nameof(OnlineState));
            }
        }
        public virtual BitmapImage Avatar { get; set; }

        public override string ToString() {
            return string.Format("onlineState = {0} | {1}", this.onlineState, base.ToString());
        }
    }
}
