/*
 * Defines the dentist form of a customer, adding favorite labs, language, market and an order
 * count. Its properties write through the inherited setProperty like those of Customer, and
 * ToString puts the dentist's own fields first, then the full Customer output.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Evvovik.PortalClient.Domain.Helper;

namespace Evvovik.PortalClient.Domain.Model
{
    public class Dentist : Customer
    {
        #region -- Fields --

        /// <summary>
        /// Starts empty so the join in ToString works before any assignment.
        /// </summary>
        private List<Lab> favoriteLabs = new List<Lab>();
        private string language = string.Empty;
        private Market market;
        /// <summary>
        /// Nullable, but it starts at 0 rather than null.
        /// </summary>
        private int? orderCount = 0;

        #endregion

        #region -- Properties --

        public virtual List<Lab> FavoriteLabs
        {
            get
            {
                return this.favoriteLabs;
            }

            set
            {
                this.setProperty(ref this.favoriteLabs, value, "FavoriteLabs");
            }
        }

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

        #endregion

        #region -- Methods --

        /// <summary>
        /// Favorite labs are joined with ", " using each Lab's ToString, which includes that lab's
        /// whole Customer output.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.AppendFormat("FavoriteLabs = {0} | ", string.Join(", ", from favoriteLabId in this.FavoriteLabs select favoriteLabId));
            // ToLogString is called as an extension on the string and on the nullable count.
            sb.AppendFormat("Language = {0} | ", this.Language.ToLogString());
            sb.AppendFormat("Market = {0} | ", this.Market);
            sb.AppendFormat("OrderCount = {0} | ", this.OrderCount.ToLogString());
            sb.AppendFormat("{0}", base.ToString());

            return sb.ToString();
        }
        #endregion
        }
    }
