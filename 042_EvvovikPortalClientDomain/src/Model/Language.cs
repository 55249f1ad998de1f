/*
 * Stores a language's name and code the same way Country does: setters that notify on change and a
 * ToString of the form "Name = ... | Code = ... | " followed by the Uid segment.
 */
using Evvovik.PortalClient.Domain.Helper;

namespace Evvovik.PortalClient.Domain.Model {
    public class Language : Entity {
        private string code = string.Empty;
        private string name = string.Empty;
        public virtual string Code {
            get {
                return this.code;
            }
            set {
                this.setProperty(ref this.code, value, nameof(this.Code));
            }
        }
        public virtual string Name {
            get {
                return this.name;
            }
            set {
                this.setProperty(ref this.name, value, nameof(this.Name));
            }
        }

        public override string ToString() {
            return string.Format("Name = {0} | Code = {1} | {2}", this.Name.ToLogString(), this.Code.ToLogString(), base.ToString());
        }
    }
}
