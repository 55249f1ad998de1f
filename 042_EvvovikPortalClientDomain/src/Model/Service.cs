/*
 * Holds one named service as an Entity; Company.Services holds these, and Company.ToString joins
 * their "Name = ... | Uid = ... | " text.
 */
using Evvovik.PortalClient.Domain.Helper;

namespace Evvovik.PortalClient.Domain.Model {
    public class Service : Entity {
        private string name = string.Empty;
        public virtual string Name {
            get {
                return this.name;
            }
            set {
                this.setProperty(ref this.name, value, nameof(this.Name));
            }
        }

        public override string ToString() {
            return string.Format("Name = {0} | {1}", this.Name.ToLogString(), base.ToString());
        }
    }
}
