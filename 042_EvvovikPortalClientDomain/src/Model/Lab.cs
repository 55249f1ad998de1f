using System.Collections.Generic;

namespace Evvovik.PortalClient.Domain.Model
{
    #region -- Usings --

    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Windows.Media.Imaging;

    using Evvovik.PortalClient.Domain.Helper;

    #endregion

    /// <summary>
    /// Represents lab object
    /// </summary>
    public class Lab : Customer
    {
        #region -- Fields --

        /// <summary>
        /// BitmapImage is a WPF type, so this model depends on System.Windows.Media.Imaging. The
        /// image starts null.
        /// </summary>
        private BitmapImage companyImage;

        private string distance = string.Empty;

        private string language = string.Empty;

        private Market market;

        private List<Offering> offerings = new List<Offering>();

        /// <summary>
        /// Nullable, but starts at 0 rather than null.
        /// </summary>
        private int? orderCount = 0;

        private List<Service> services = new List<Service>();

        #endregion

        #region -- Properties --

        /// <summary>
        /// Gets or sets company image or logo
        /// </summary>
        public BitmapImage CompanyImage
        {
            get
            {
                return this.companyImage;
            }

            set
            {
                this.setProperty(ref this.companyImage, value, "CompanyImage");
            }
        }

        /// <summary>
        /// Gets or sets the distance
        /// </summary>
        public virtual string FavoriteLabs
        {
            get
            {
                // The FavoriteLabs property reads and writes the distance field. It is passed to
                // setProperty under the name FavoriteLabs, and ToString prints it under that name.
                return this.distance;
            }

            set
            {
                this.setProperty(ref this.distance, value, "FavoriteLabs");
            }
        }

        /// <summary>
        /// Gets or sets the language code
        /// </summary>
        public virtual string Language
        {
            get
            {
                return this.language;
            }

            set
            {
                this.setProperty(ref this.language, value, "Language");
            }
        }

        /// <summary>
        /// Gets or sets the market
        /// </summary>
        public virtual Market Market
        {
            get
            {
                return this.market;
            }

            set
            {
                this.setProperty(ref this.market, value, "Market");
            }
        }

        /// <summary>
        /// Gets or sets the offerings
        /// </summary>
        public virtual List<Offering> Offerings
        {
            get
            {
                return this.offerings;
            }

            set
            {
                this.setProperty(ref this.offerings, value, "Offerings");
            }
        }

        /// <summary>
        /// Gets or sets the order count
        /// </summary>
        public virtual int? OrderCount
        {
            get
            {
                return this.orderCount;
            }

            set
            {
                this.setProperty(ref this.orderCount, value, "OrderCount");
            }
        }

        /// <summary>
        /// Gets or sets the services
        /// </summary>
        public virtual List<Service> Services
        {
            get
            {
                return this.services;
            }

            set
            {
                this.setProperty(ref this.services, value, "Services");
            }
        }

        /// <summary>
        /// Gets or sets the lab user material classes
        /// </summary>
        public List<LabProfileMaterialClass> MaterialClasses { get; set; }

        /// <summary>
        /// Gets or sets the lab user restoration types
        /// </summary>
        public List<LabProfileRestorationType> RestorationTypes { get; set; }

        /// <summary>
        /// Gets or sets the lab user shades
        /// </summary>
        public List<LabProfileShade> Shades { get; set; }

        /// <summary>
        /// Gets or sets information about the partner the user is connected against
        /// </summary>
        public ExternalPartner ExternalPartner { get; set; }

        /// <summary>
        /// Gets a value indicating whether the connection status of the lab is valid
        /// </summary>
        public bool IsConnectionStatusValid
        {
            get
            {
                // A lab with no ExternalPartner counts as valid.
                var isValid = true;
                // When a partner is set, any UserConnectionStatus other than Valid makes the lab
                // invalid.
                if (ExternalPartner != null && ExternalPartner.UserConnectionStatus != Model.Enum.UserConnectionStatus.Valid)
                {
                    isValid = false;
                }
                return isValid;
            }
        }

        #endregion

        #region -- Methods --

        /// <summary>
        /// Convert object fields to string
        /// </summary>
        /// <returns>A string with object fields</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("FavoriteLabs = {0} | ", this.FavoriteLabs);
            sb.AppendFormat("Language = {0} | ", this.Language.ToLogString());
            sb.AppendFormat("Market = {0} | ", this.Market);
            // Offerings and Services must not be null here, because the query over each needs a
            // source.
            sb.AppendFormat(
                "Offerings = {0} | ",
                string.Join(", ", from offering in this.Offerings select offering));
            sb.AppendFormat("OrderCount = {0} | ", this.OrderCount.ToLogString());
            sb.AppendFormat("Services = {0} | ", string.Join(", ", from service in this.Services select service));
            // The Customer fields follow the lab fields, so this one line can hold many entries.
            sb.AppendFormat("{0}", base.ToString());
            return sb.ToString();
        }

        #endregion
        }
    }
