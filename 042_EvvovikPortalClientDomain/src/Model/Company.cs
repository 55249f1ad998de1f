/*
 * Holds one company's profile as a bindable Entity: contact data, billing and shipping addresses,
 * market, online state, chat users, favorite receivers, offerings and services, lab profile lists
 * and an image. Most properties store into private fields through Entity.setProperty. A
 * PropertyChanged listener therefore hears about a new value only when it differs from the stored
 * one. The auto-properties bypass this and raise nothing. IsConnectionStatusValid and
 * GetAddressString derive values from ExternalPartner and the two addresses. ToString builds a
 * pipe-separated log line that ends with the Uid text from Entity.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model.Enum;
using System.Windows.Media.Imaging;

namespace Evvovik.PortalClient.Domain.Model {
    public class Company : Entity {
        /// <summary>
        /// String fields start as string.Empty and list fields as empty lists, so a new Company can
        /// be read, joined and logged without null checks until a setter assigns null.
        /// </summary>
        private List<User> chatUserList = new List<User>();
        private string name = string.Empty;
        private Address billingAddress;
        private CompanyState state;
        private bool downloadCaseFileSpeculative;
        private string emailAddress = string.Empty;
        private List<Company> favoriteReceivers = new List<Company>();
        private string faxNumber = string.Empty;
        private string languageCode = string.Empty;
        private Listrange listrange;
        private OnlineStates onlineState;
        private string phoneNumber = string.Empty;
        private Address shippingAddress;
        private int testerGroup;
        private string timezoneId = string.Empty;
        private string website = string.Empty;
        private Guid externalUid = Guid.Empty;
        /// <summary>
        /// Declared nullable, yet it starts at 0 rather than null; only an explicit null assignment
        /// leaves it without a value.
        /// </summary>
        private int? orderCount = 0;
        private bool analyticsEnabled;
        private Market market;
        private List<Offering> offerings = new List<Offering>();
        private List<Service> services = new List<Service>();
        private BitmapImage companyImage;

        public Address BillingAddress {
            get {
                return this.billingAddress;
            }
            set {
                // Addresses are compared with EqualityComparer<Address>.Default, so unless Address
                // overrides Equals, assigning the same instance raises no event while a different
                // instance with equal contents does.
                this.setProperty(ref this.billingAddress, value, nameof(this.BillingAddress));
            }
        }
        public List<User> ChatUserList {
            get {
                return this.chatUserList;
            }
            set {
                // Replacing the whole list raises PropertyChanged, but adding to or removing from
                // the current list does not, because setProperty sees the same reference.
                this.setProperty(ref this.chatUserList, value, nameof(this.ChatUserList));
            }
        }
        public string Name {
            get {
                return this.name;
            }
            set {
                this.setProperty(ref this.name, value, nameof(this.Name));
            }
        }
        public CompanyState State {
            get {
                return this.state;
            }
            set {
                this.setProperty(ref this.state, value, nameof(this.State));
            }
        }
        public bool DownloadCaseFileSpeculative {
            get {
                return this.downloadCaseFileSpeculative;
            }
            set {
                this.setProperty(ref this.downloadCaseFileSpeculative, value, nameof(this.DownloadCaseFileSpeculative));
            }
        }
        public string EmailAddress {
            get {
                return this.emailAddress;
            }
            set {
                this.setProperty(ref this.emailAddress, value, nameof(this.EmailAddress));
            }
        }
        /// <summary>
        /// Auto-property: setting it raises no PropertyChanged, so nothing here tells bindings that
        /// IsConnectionStatusValid may have changed.
        /// </summary>
        public ExternalPartner ExternalPartner { get; set; }
        public virtual List<Company> FavoriteReceivers {
            get {
                return this.favoriteReceivers;
            }
            set {
                this.setProperty(ref this.favoriteReceivers, value, nameof(this.FavoriteReceivers));
            }
        }
        public string FaxNumber {
            get {
                return this.faxNumber;
            }
            set {
                this.setProperty(ref this.faxNumber, value, nameof(this.FaxNumber));
            }
        }
        /// <summary>
        /// A company without an ExternalPartner counts as valid; only a partner whose
        /// UserConnectionStatus is anything other than Valid yields false. Being computed, it
        /// raises no change event of its own.
        /// </summary>
        public bool IsConnectionStatusValid {
            get {
                bool isValid = true;
                if (ExternalPartner != null) {
                    if (ExternalPartner.UserConnectionStatus != UserConnectionStatus.Valid) {
                        isValid = false;
                    }
                }

                return isValid;
            }
        }
        public string LanguageCode {
            get {
                return this.languageCode;
            }
            set {
                this.setProperty(ref this.languageCode, value, nameof(this.LanguageCode));
            }
        }
        public Listrange Listrange {
            get {
                return this.listrange;
            }
            set {
                this.setProperty(ref this.listrange, value, nameof(this.Listrange));
            }
        }
        public OnlineStates OnlineState {
            get {
                return this.onlineState;
            }
            set {
                this.setProperty(ref this.onlineState, value, nameof(this.OnlineState));
            }
        }
        public string PhoneNumber {
            get {
                return this.phoneNumber;
            }
            set {
                this.setProperty(ref this.phoneNumber, value, nameof(this.PhoneNumber));
            }
        }
        public Address ShippingAddress {
            get {
                return this.shippingAddress;
            }
            set {
                this.setProperty(ref this.shippingAddress, value, nameof(this.ShippingAddress));
            }
        }
        public int TesterGroup {
            get {
                return this.testerGroup;
            }
            set {
                this.setProperty(ref this.testerGroup, value, nameof(this.TesterGroup));
            }
        }
        public string TimezoneId {
            get {
                return this.timezoneId;
            }
            set {
                this.setProperty(ref this.timezoneId, value, nameof(this.TimezoneId));
            }
        }
        public string Website {
            get {
                return this.website;
            }
            set {
                this.setProperty(ref this.website, value, nameof(this.Website));
            }
        }
        public bool AnalyticsEnabled {
            get {
                return this.analyticsEnabled;
            }
            set {
                this.setProperty(ref this.analyticsEnabled, value, nameof(this.AnalyticsEnabled));
            }
        }

        public Guid ExternalUid {
            get {
                return this.externalUid;
            }
            set {
                this.setProperty(ref this.externalUid, value, nameof(this.ExternalUid));
            }
        }

        public virtual Market Market {
            get {
                return this.market;
            }
            set {
                this.setProperty(ref this.market, value, nameof(this.Market));
            }
        }
        public virtual int? OrderCount {
            get {
                return this.orderCount;
            }
            set {
                this.setProperty(ref this.orderCount, value, nameof(this.OrderCount));
            }
        }

        /// <summary>
        /// Typed as a WPF BitmapImage, which ties this model to System.Windows.Media.Imaging.
        /// </summary>
        public BitmapImage CompanyImage {
            get {
                return this.companyImage;
            }
            set {
                this.setProperty(ref this.companyImage, value, nameof(this.CompanyImage));
            }
        }

        public virtual List<Offering> Offerings {
            get {
                return this.offerings;
            }
            set {
                this.setProperty(ref this.offerings, value, nameof(this.Offerings));
            }
        }

        public virtual List<Service> Services {
            get {
                return this.services;
            }
            set {
                this.setProperty(ref this.services, value, nameof(this.Services));
            }
        }
        /// <summary>
        /// These lists and the members below are plain auto-properties: the lists start as null,
        /// the rest at their type defaults, and none of them raise PropertyChanged.
        /// </summary>
        public System.Collections.Generic.List<LabProfileMaterialClass> MaterialClasses { get; set; }
        public System.Collections.Generic.List<LabProfileRestorationType> RestorationTypes { get; set; }
        public System.Collections.Generic.List<LabProfileShade> Shades { get; set; }
        public bool AnonymizePatientByDefault { get; set; }
        // Members that 041's profiles map from the server's customer types.
        public string InfiniDentUsername { get; set; }
        public string InfiniDentPassword { get; set; }
        public double Distance { get; set; }

        /// <summary>
        /// Each segment ends in " | ", and the last one is Entity's "Uid = ... | " text.
        /// ChatUserList, Offerings and Services are expanded with string.Join, which calls each
        /// element's ToString and throws ArgumentNullException if the list itself is null.
        /// ExternalPartner, ExternalUid, Market, AnalyticsEnabled, CompanyImage and the
        /// auto-properties are not written.
        /// </summary>
        public override string ToString() {
            var sb = new StringBuilder();
            sb.AppendFormat("BillingAddress = {0} | ", BillingAddress);
            sb.AppendFormat("ChatUserList = {0} | ", string.Join(", ", ChatUserList));
            sb.AppendFormat("Name = {0} | ", Name.ToLogString());
            sb.AppendFormat("State = {0} | ", State);
            sb.AppendFormat("DownloadCaseFileSpeculative = {0} | ", DownloadCaseFileSpeculative);
            sb.AppendFormat("EmailAddress = {0} | ", EmailAddress.ToLogString());            
            sb.AppendFormat("FavoriteLabs = {0} | ", FavoriteReceivers);
            sb.AppendFormat("FaxNumber = {0} | ", FaxNumber.ToLogString());
            sb.AppendFormat("LanguageCode = {0} | ", LanguageCode.ToLogString());
            sb.AppendFormat("Listrange = {0} | ", Listrange);
            sb.AppendFormat("OnlineState = {0} | ", OnlineState);            
            sb.AppendFormat("Offerings = {0} | ", string.Join(", ", Offerings));
            sb.AppendFormat("OrderCount = {0} | ", OrderCount.ToLogString());
            sb.AppendFormat("PhoneNumber = {0} | ", PhoneNumber.ToLogString());
            sb.AppendFormat("Services = {0} | ", string.Join(", ", Services));
            sb.AppendFormat("ShippingAddress = {0} | ", ShippingAddress);
            sb.AppendFormat("TesterGroup = {0} | ", TesterGroup);
            sb.AppendFormat("TimezoneId = {0} | ", TimezoneId.ToLogString());
            sb.AppendFormat("Website = {0} | ", Website.ToLogString());
            sb.AppendFormat("{0}", base.ToString());

            return sb.ToString();
        }
        /// <summary>
        /// Uses the billing address when it is set and falls back to the shipping address only when
        /// billing is null; with both null it returns an empty string. The lines are Address1, then
        /// Address2 if it is neither null nor empty, then ZipCode and City joined by one space with
        /// no trailing newline. For example, Address1 "Main St 1", an empty Address2, ZipCode
        /// "12345" and City "Springfield" give "Main St 1" + Environment.NewLine + "12345
        /// Springfield".
        /// </summary>
        public string GetAddressString()
        {
             var sb = new StringBuilder();
            if (BillingAddress != null) {
                sb.AppendLine(BillingAddress.Address1);
                // Skipping an empty Address2 keeps a blank line out from between the street and
                // the zip/city line.
                if (!String.IsNullOrEmpty(BillingAddress.Address2)) {
                    sb.AppendLine(BillingAddress.Address2);
                }
                sb.Append(BillingAddress.ZipCode);
                sb.Append(' ');
                sb.Append(BillingAddress.City);
            }
            else if (ShippingAddress != null) {                
                sb.AppendLine(ShippingAddress.Address1);
                if (!String.IsNullOrEmpty(ShippingAddress.Address2)) {
                    sb.AppendLine(ShippingAddress.Address2);
                }
                sb.Append(ShippingAddress.ZipCode);
                sb.Append(' ');
                sb.Append(ShippingAddress.City);
            }
            
            return sb.ToString();      
        }
    }
}
