/*
 * Holds a market: its name, two feature switches, and the regions and countries it contains, each
 * exposed as a change-notifying Entity property.
 */
using System.Collections.Generic;
using System.Text;
using Evvovik.PortalClient.Domain.Helper;

namespace Evvovik.PortalClient.Domain.Model {
    public class Market : Entity {
        private string name = string.Empty;
        /// <summary>
        /// Both lists start empty. Replacing a list raises PropertyChanged, while editing it in
        /// place does not.
        /// </summary>
        private List<Region> regions = new List<Region>();
        private List<Country> countries = new List<Country>();
        private bool enableGermanInsuranceSelect;
        private bool enablePrivacyPolicy;

        public virtual string Name {
            get {
                return this.name;
            }
            set {
                this.setProperty(ref this.name, value, nameof(this.Name));
            }
        }
        public virtual bool EnableGermanInsuranceSelect {
            get {
                return this.enableGermanInsuranceSelect;
            }
            set {
                this.setProperty(ref this.enableGermanInsuranceSelect, value, nameof(this.EnableGermanInsuranceSelect));
            }
        }
        public virtual bool EnablePrivacyPolicy {
            get {
                return enablePrivacyPolicy;
            }
            set {
                this.setProperty(ref this.enablePrivacyPolicy, value, nameof(this.EnablePrivacyPolicy));
            }
        }
        public virtual List<Region> Regions {
            get {
                return this.regions;
            }
            set {
                this.setProperty(ref this.regions, value, nameof(this.Regions));
            }
        }
        public virtual List<Country> Countries {
            get {
                return this.countries;
            }
            set {
                this.setProperty(ref this.countries, value, nameof(this.Countries));
            }
        }

        /// <summary>
        /// Regions and Countries are expanded element by element with string.Join, so each Country
        /// adds its own "Name = ... | Code = ... | Uid = ... | " text inside this line. Both lists
        /// must be non-null here, or string.Join throws ArgumentNullException. The base Uid segment
        /// comes last.
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();
            sb.AppendFormat("Name = {0} | ", this.Name.ToLogString());
            sb.AppendFormat("EnableGermanInsuranceSelect = {0} | ", EnableGermanInsuranceSelect);
            sb.AppendFormat("EnablePrivacyPolicy = {0} | ", EnablePrivacyPolicy);
            sb.AppendFormat("Regions = {0} | ", string.Join(", ", this.Regions));
            sb.AppendFormat("Countries = {0} | ", string.Join(", ", this.Countries));
            sb.AppendFormat("{0}", base.ToString());
            return sb.ToString();
        }
    }
}
