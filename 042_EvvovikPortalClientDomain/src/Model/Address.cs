/*
 * Holds a postal address, along with optional company, recipient, region and geographic data, as
 * string and double fields on an Entity subclass. Each property reads its backing field directly
 * and writes through the inherited setProperty, passing its own name as a string literal. ToString
 * walks the fields in a fixed order, formats each one as "Name = value | " and finishes with the
 * base class text, giving one line for logging. No property depends on another, so values can be
 * set in any order.
 */
using Evvovik.PortalClient.Domain.Helper;
using System.Text;

namespace Evvovik.PortalClient.Domain.Model
{
    public class Address : Entity
    {
        #region member vars

        /// <summary>
        /// Every string field starts as string.Empty, so a freshly built Address returns empty text
        /// rather than null from each getter until a setter runs.
        /// </summary>
        private string address1 = string.Empty;
        private string address2 = string.Empty;
        private string city = string.Empty;
        private string companyName = string.Empty;
        private string country = string.Empty;
        private string countryCode = string.Empty;
        /// <summary>
        /// GeoCoordinates is a free string held beside the numeric Latitude and Longitude; nothing
        /// in this class derives one from the other or keeps them consistent.
        /// </summary>
        private string geoCoordinates = string.Empty;
        /// <summary>
        /// Latitude and Longitude default to 0.0, which reads the same as a real point at 0° N 0°
        /// E. An unset coordinate therefore cannot be told apart from that location here.
        /// </summary>
        private double latitude;
        private string localizedAddressString = string.Empty;
        private double longitude;
        private string recipient = string.Empty;
        private string region = string.Empty;
        private string regionCode = string.Empty;
        private string zipCode = string.Empty;

        #endregion member vars

        #region properties

        public virtual string Address1
        {
            get
            {
                return address1;
            }
            set
            {
                // The literal "Address1" matches the property name, as in every setter below;
                // renaming a property means changing this string as well.
                setProperty(ref address1, value, "Address1");
            }
        }

        public virtual string Address2
        {
            get
            {
                return address2;
            }
            set
            {
                setProperty(ref address2, value, "Address2");
            }
        }

        public virtual string City
        {
            get
            {
                return city;
            }
            set
            {
                setProperty(ref city, value, "City");
            }
        }

        public virtual string CompanyName
        {
            get
            {
                return companyName;
            }
            set
            {
                setProperty(ref companyName, value, "CompanyName");
            }
        }

        public virtual string Country
        {
            get
            {
                return country;
            }
            set
            {
                setProperty(ref country, value, "Country");
            }
        }

        public virtual string CountryCode
        {
            get
            {
                return countryCode;
            }
            set
            {
                setProperty(ref countryCode, value, "CountryCode");
            }
        }

        public virtual string GeoCoordinates
        {
            get
            {
                return geoCoordinates;
            }
            set
            {
                setProperty(ref geoCoordinates, value, "GeoCoordinates");
            }
        }

        public virtual double Latitude
        {
            get
            {
                return latitude;
            }
            set
            {
                setProperty(ref latitude, value, "Latitude");
            }
        }

        public virtual string LocalizedAddressString
        {
            get
            {
                return localizedAddressString;
            }
            set
            {
                setProperty(ref localizedAddressString, value, "LocalizedAddressString");
            }
        }

        public virtual double Longitude
        {
            get
            {
                return longitude;
            }
            set
            {
                setProperty(ref longitude, value, "Longitude");
            }
        }

        public virtual string Recipient
        {
            get
            {
                return recipient;
            }
            set
            {
                setProperty(ref recipient, value, "Recipient");
            }
        }

        public virtual string Region
        {
            get
            {
                return region;
            }
            set
            {
                setProperty(ref region, value, "Region");
            }
        }

        public virtual string RegionCode
        {
            get
            {
                return regionCode;
            }
            set
            {
                setProperty(ref regionCode, value, "RegionCode");
            }
        }

        public virtual string ZipCode
        {
            get
            {
                return zipCode;
            }
            set
            {
                setProperty(ref zipCode, value, "ZipCode");
            }
        }

        #endregion properties

        #region Methods

        /// <summary>
        /// Emits the fields in the same alphabetical order as their declarations, so a new field
        /// inserted at its sorted place in both spots keeps the log output predictable.
        /// </summary>
        public override string ToString()
        {
            // build string with tostring of the members
            StringBuilder sb = new StringBuilder();
            // Strings pass through ToLogString before formatting, while the two doubles are
            // formatted directly with the current culture, so under a German culture a latitude of
            // 47.5 prints as 47,5.
            sb.AppendFormat("Address1 = {0} | ", Address1.ToLogString());
            sb.AppendFormat("Address2 = {0} | ", Address2.ToLogString());
            sb.AppendFormat("City = {0} | ", City.ToLogString());
            sb.AppendFormat("CompanyName = {0} | ", CompanyName.ToLogString());
            sb.AppendFormat("Country = {0} | ", Country.ToLogString());
            sb.AppendFormat("CountryCode = {0} | ", CountryCode.ToLogString());
            sb.AppendFormat("GeoCoordinates = {0} | ", GeoCoordinates.ToLogString());
            sb.AppendFormat("Latitude = {0} | ", Latitude);
            sb.AppendFormat("LocalizedAddressString = {0} | ", LocalizedAddressString.ToLogString());
            sb.AppendFormat("Longitude = {0} | ", Longitude);
            sb.AppendFormat("Recipient = {0} | ", Recipient.ToLogString());
            sb.AppendFormat("Region = {0} | ", Region.ToLogString());
            sb.AppendFormat("RegionCode = {0} | ", RegionCode.ToLogString());
            // ZipCode is the last field entry, and its trailing " | " separates it from the base
            // class text appended right after it, as in "... | ZipCode = 12345 | " followed by
            // Entity's own ToString.
            sb.AppendFormat("ZipCode = {0} | ", ZipCode.ToLogString());
            
            // Append Baseclass ToString
            sb.AppendFormat("{0}", base.ToString());

            // return the final result
            return sb.ToString();
        }

        #endregion Methods
    }
}
