/*
 * Stores a country's name and code as an Entity, each setter raising PropertyChanged only on
 * change; ToString writes "Name = ... | Code = ... | " followed by the base Uid segment.
 */
using Evvovik.PortalClient.Domain.Helper;

namespace Evvovik.PortalClient.Domain.Model {
    public class Country : Entity {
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
