/*
 * Defines the customer account entity that the dentist and lab models extend, holding contact,
 * address, login, state and settings data. Each property reads a private backing field and writes
 * through the inherited setProperty, passing the field by reference with the property's own name.
 * String fields start as empty strings and the chat user list starts as an empty list, so these
 * getters do not return null unless null is set. ToString builds a single pipe-separated line for
 * logging, and GetAddressString renders one postal address, preferring billing over shipping.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Evvovik.PortalClient.Domain.Helper;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    public class Customer : Entity
    {
        #region -- Fields --

        private Address billingAddress;
        /// <summary>
        /// Starts as an empty list so ToString can join it without the list ever having been
        /// assigned.
        /// </summary>
        private List<User> chatUserList = new List<User>();
        private string companyName = string.Empty;
        private CustomerState customerState;
        private bool downloadCaseFileSpeculative;
        private string emailAddress = string.Empty;
        private string faxNumber = string.Empty;
        /// <summary>
        /// Never written to ToString as stored text once it holds a value.
        /// </summary>
        private string infiniDentPassword = string.Empty;
        private string infiniDentUsername = string.Empty;
        private string languageCode = string.Empty;
        private Listrange listrange;
        private OnlineStates onlineState;
        private string phoneNumber = string.Empty;
        private Address shippingAddress;
        private int testerGroup;
        private string timezoneId = string.Empty;
        private string website = string.Empty;

        private bool analyticsEnabled;

        /// <summary>
        /// Stays Guid.Empty until a value is assigned.
        /// </summary>
        private Guid externalUid = Guid.Empty;

        #endregion 

        public Address BillingAddress
        {
            get
            {
                return this.billingAddress;
            }

            set
            {
                // Every setter passes the field by ref and the property name as a literal that
                // equals the property's own name, so renaming a property means changing that
                // string too.
                this.setProperty(ref this.billingAddress, value, "BillingAddress");
            }
        }

        public List<User> ChatUserList
        {
            get
            {
                return this.chatUserList;
            }

            set
            {
                // Assigning a new list replaces the reference; adding to the list the getter
                // returns goes straight into the field and does not pass through setProperty.
                this.setProperty(ref this.chatUserList, value, "ChatUserList");
            }
        }

        public string CompanyName
        {
            get
            {
                return this.companyName;
            }

            set
            {
                this.setProperty(ref this.companyName, value, "CompanyName");
            }
        }

        public CustomerState CustomerState
        {
            get
            {
                return this.customerState;
            }

            set
            {
                this.setProperty(ref this.customerState, value, "CustomerState");
            }
        }

        public bool DownloadCaseFileSpeculative
        {
            get
            {
                return this.downloadCaseFileSpeculative;
            }

            set
            {
                this.setProperty(ref this.downloadCaseFileSpeculative, value, "DownloadCaseFileSpeculative");
            }
        }

        public string EmailAddress
            {
            get
            {
                return this.emailAddress;
            }

            set
            {
                this.setProperty(ref this.emailAddress, value, "EmailAddress");
            }
        }

        public string FaxNumber
            {
            get
            {
                return this.faxNumber;
            }

            set
            {
                this.setProperty(ref this.faxNumber, value, "FaxNumber");
            }
        }

        public string InfiniDentPassword
            {
            get
            {
                return this.infiniDentPassword;
            }

            set
            {
                this.setProperty(ref this.infiniDentPassword, value, "InfiniDentPassword");
            }
        }

        public string InfiniDentUsername
            {
            get
            {
                return this.infiniDentUsername;
            }

            set
            {
                this.setProperty(ref this.infiniDentUsername, value, "InfiniDentUsername");
            }
        }

        public string LanguageCode
            {
            get
            {
                return this.languageCode;
            }

            set
            {
                this.setProperty(ref this.languageCode, value, "LanguageCode");
            }
        }

        public Listrange Listrange
        {
            get
            {
                return this.listrange;
            }

            set
            {
                this.setProperty(ref this.listrange, value, "Listrange");
            }
        }

        public OnlineStates OnlineState
        {
            get
            {
                return this.onlineState;
            }

            set
            {
                this.setProperty(ref this.onlineState, value, "OnlineState");
            }
        }

        public string PhoneNumber
            {
            get
            {
                return this.phoneNumber;
            }

            set
            {
                this.setProperty(ref this.phoneNumber, value, "PhoneNumber");
            }
        }

        public Address ShippingAddress
        {
            get
            {
                return this.shippingAddress;
            }

            set
            {
                this.setProperty(ref this.shippingAddress, value, "ShippingAddress");
            }
        }

        /// <summary>
        /// Plain int with no range check here; it defaults to 0 until set.
        /// </summary>
        public int TesterGroup
        {
            get
            {
                return this.testerGroup;
            }

            set
            {
                this.setProperty(ref this.testerGroup, value, "TesterGroup");
            }
        }

        public string TimezoneId
            {
            get
            {
                return this.timezoneId;
            }

            set
            {
                this.setProperty(ref this.timezoneId, value, "TimezoneId");
            }
        }

        public string Website
            {
            get
            {
                return this.website;
            }

            set
            {
                this.setProperty(ref this.website, value, "Website");
            }
        }

        public bool AnalyticsEnabled
        {
            get
            {
                return this.analyticsEnabled;
            }

            set
            {
                this.setProperty(ref this.analyticsEnabled, value, "AnalyticsEnabled");
            }
        }

        public Guid ExternalUid
        {
            get
            {
                return this.externalUid;
            }

            set
            {
                this.setProperty(ref this.externalUid, value, "ExternalUid");
            }
        }

        #region -- Methods --

        /// <summary>
        /// Produces "Name = value | " segments in a fixed order and then appends the base class's
        /// ToString, so entity-level data comes last.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("BillingAddress = {0} | ", this.BillingAddress);
            // Each chat user is joined with ", " using that user's own ToString, so an empty list
            // gives "ChatUserList =  | ".
            sb.AppendFormat("ChatUserList = {0} | ",
                            string.Join(", ", from trackingOption in this.ChatUserList select trackingOption));
            // Free-text strings go through LogHelper.ToLogString, while enums, bools, ints and
            // addresses are formatted directly.
            sb.AppendFormat("CompanyName = {0} | ", LogHelper.ToLogString(this.CompanyName));
            sb.AppendFormat("CustomerState = {0} | ", this.CustomerState);
            sb.AppendFormat("DownloadCaseFileSpeculative = {0} | ", this.DownloadCaseFileSpeculative);
            sb.AppendFormat("EmailAddress = {0} | ", LogHelper.ToLogString(this.EmailAddress));
            sb.AppendFormat("FaxNumber = {0} | ", LogHelper.ToLogString(this.FaxNumber));
            // A null or empty password is passed through ToLogString like other strings; any other
            // value is replaced by eight asterisks, so the stored text does not reach the output.
            sb.AppendFormat("InfiniDentPassword = {0} | ", string.IsNullOrEmpty(this.InfiniDentPassword) ? LogHelper.ToLogString(this.InfiniDentPassword) : "********");
            sb.AppendFormat("InfiniDentUsername = {0} | ", LogHelper.ToLogString(this.InfiniDentUsername));
            sb.AppendFormat("LanguageCode = {0} | ", LogHelper.ToLogString(this.LanguageCode));
            sb.AppendFormat("Listrange = {0} | ", this.Listrange);
            sb.AppendFormat("OnlineState = {0} | ", this.OnlineState);
            sb.AppendFormat("PhoneNumber = {0} | ", LogHelper.ToLogString(this.PhoneNumber));
            sb.AppendFormat("ShippingAddress = {0} | ", this.ShippingAddress);
            sb.AppendFormat("TesterGroup = {0} | ", this.TesterGroup);
            sb.AppendFormat("TimezoneId = {0} | ", LogHelper.ToLogString(this.TimezoneId));
            sb.AppendFormat("Website = {0} | ", LogHelper.ToLogString(this.Website));
            // Last segment with no trailing separator; subclasses put their own fields before this
            // whole string.
            sb.AppendFormat("{0}", base.ToString());

            return sb.ToString();
        }

        /// <summary>
        /// Uses BillingAddress when it is set and falls back to ShippingAddress only when billing
        /// is null; with both null the result is an empty string.
        /// </summary>
        public string GetAddressString()
        {
            var builder = new StringBuilder();
            if (this.BillingAddress != null)
                {
                // Address1 is written on its own line even when it is empty.
                builder.AppendLine(this.BillingAddress.Address1);
                // Address2 adds a line only when it holds text, so an address without it yields
                // two lines: Address1, then ZipCode and City.
                if (!string.IsNullOrEmpty(this.BillingAddress.Address2))
                    {
                    builder.AppendLine(this.BillingAddress.Address2);
                    }
                // ZipCode and City are appended with Append, not AppendLine, so they end the text
                // without a trailing line break.
                builder.Append(this.BillingAddress.ZipCode);
                builder.Append(this.BillingAddress.City);
                }
            else if (this.ShippingAddress != null)
                {
                builder.AppendLine(this.ShippingAddress.Address1);
                if (!string.IsNullOrEmpty(this.ShippingAddress.Address2))
                    {
                    builder.AppendLine(this.ShippingAddress.Address2);
                    }
                builder.Append(this.ShippingAddress.ZipCode);
                builder.Append(this.ShippingAddress.City);
                }

            return builder.ToString();
            }
        #endregion
        }
    }
