/*
 * Stores a material class with a Name and a BaseName, both starting empty and raising
 * PropertyChanged only when changed; ToString writes them in that order, followed by the Uid
 * segment.
 */
using Evvovik.PortalClient.Domain.Helper;

namespace Evvovik.PortalClient.Domain.Model {
    public class MaterialClass : Entity {
        private string name = string.Empty;
        private string baseName = string.Empty;
        public virtual string Name {
            get {
                return this.name;
            }
            set {
                this.setProperty(ref this.name, value, nameof(this.Name));
            }
        }
        public virtual string BaseName {
            get {
                return this.baseName;
            }
            set {
                this.setProperty(ref this.baseName, value, nameof(this.BaseName));
            }
        }

        public override string ToString() {
            return string.Format("Name = {0} | BaseName = {1} | {2}", this.Name.ToLogString(), this.BaseName.ToLogString(), base.ToString());
        }
    }
}
