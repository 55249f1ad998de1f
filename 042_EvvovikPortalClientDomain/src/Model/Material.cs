/*
 * Stores a material's name plus a company name as a plain string rather than a Company entity,
 * with change-notifying setters and a ToString that lists both before the Uid segment.
 */
using Evvovik.PortalClient.Domain.Helper;

namespace Evvovik.PortalClient.Domain.Model {
    public class Material : Entity {
        private string name = string.Empty;
        private string company = string.Empty;

        public virtual string Name {
            get {
                return this.name;
            }
            set {
                this.setProperty(ref this.name, value, nameof(this.Name));
            }
        }
        public virtual string Company {
            get {
                return this.company;
            }
            set {
                this.setProperty(ref this.company, value, nameof(this.Company));
            }
        }

        public override string ToString() {
            return string.Format("Name = {0} | Company = {1} | {2}", this.Name.ToLogString(), this.Company.ToLogString(), base.ToString());
        }
    }
}
