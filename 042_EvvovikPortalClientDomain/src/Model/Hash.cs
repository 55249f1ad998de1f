/*
 * Holds a hash record as an Entity: the hash value, an activation URL, a language code and the
 * User who created it, each with a setter that raises PropertyChanged only on change.
 */
using Evvovik.PortalClient.Domain.Helper;

namespace Evvovik.PortalClient.Domain.Model {
    public class Hash : Entity {
        private string activationUrl = string.Empty;
        private User creatingUser;
        private string hashValue = string.Empty;
        private string languageCode = string.Empty;
        public virtual string ActivationUrl {
            get {
                return this.activationUrl;
            }
            set {
                this.setProperty(ref this.activationUrl, value, nameof(this.ActivationUrl));
            }
        }
        public virtual User CreatingUser {
            get {
                return this.creatingUser;
            }
            set {
                this.setProperty(ref this.creatingUser, value, nameof(this.CreatingUser));
            }
        }
        public string HashValue {
            get {
                return this.hashValue;
            }
            set {
                this.setProperty(ref this.hashValue, value, nameof(this.HashValue));
            }
        }
        public virtual string LanguageCode {
            get {
                return this.languageCode;
            }
            set {
                this.setProperty(ref this.languageCode, value, nameof(this.LanguageCode));
            }
        }

        /// <summary>
        /// CreatingUser is written through its own ToString, so that user's full log text is nested
        /// inside this line. A null CreatingUser formats as an empty string, because string.Format
        /// writes null arguments as empty.
        /// </summary>
        public override string ToString() {
            return string.Format("ActivationUrl = {0} | CreatingUser = {1} | HashValue = {2} | LanguageCode = {3} | {4}", this.ActivationUrl.ToLogString(), this.CreatingUser, this.HashValue.ToLogString(), this.LanguageCode.ToLogString(), base.ToString());
        }
    }
}
