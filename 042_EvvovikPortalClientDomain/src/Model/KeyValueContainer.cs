/*
 * Pairs a string key with a string value as an Entity; both start empty and raise PropertyChanged
 * only when they change.
 */
using Evvovik.PortalClient.Domain.Helper;

namespace Evvovik.PortalClient.Domain.Model {
    public class KeyValueContainer : Entity {
        private string key = string.Empty;
        private string currentValue = string.Empty;
        public virtual string Key {
            get {
                return this.key;
            }
            set {
                this.setProperty(ref this.key, value, nameof(this.Key));
            }
        }
        public string Value {
            get {
                return this.currentValue;
            }
            set {
                // The value is stored in currentValue, yet notifications report the property name
                // "Value".
                this.setProperty(ref this.currentValue, value, nameof(this.Value));
            }
        }
        public override string ToString() {
            return string.Format("Key = {0} | Value = {1} | {2}", this.Key.ToLogString(), this.Value.ToLogString(), base.ToString());
        }
    }
}
