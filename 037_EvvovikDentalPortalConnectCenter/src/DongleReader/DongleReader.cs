/*
 * Reads serial numbers and license product codes from the attached dongles through CmReader,
 * creating a new reader on each call. License entries become integers through DataConvertHelper.
 * An exception in either call is logged and an empty list is returned, so callers get the same
 * result for a failure as for no dongles.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Evvovik.Connect.Logging.Frontend.Library;
using Evvovik.Connect.Logging.Interfaces;
using Evvovik.DentalPortal.Common.Tools.WibuCodeMeterReader;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates.DataConversion;

namespace Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates.DongleReader
{
    /// <summary>
    /// wrapper for dongle object
    /// </summary>
    public class DongleReader : IDongleReader
    {
        #region Fields

        /// <summary>
        /// Logger named after the declaring type, found by reflection when the class loads.
        /// </summary>
        private static readonly IClassLogger Log = LoggerFactory.GetClassLogger(
            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion Fields

        #region Methods

        /// <summary>
        /// Gets the dongle serials.
        /// </summary>
        /// <returns>List of dongle serials</returns>
        public List<string> GetDongleSerials()
        {
            try
            {
                return CmReader.Create().GetSerialsOfDongles().ToList();
            }
            catch (Exception e)
            {
                Log.Error("GetDongleSerials throws exception: " + e);
            }

            // Reached only after a logged exception.
            return new List<string>();
        }

        /// <summary>
        /// Gets the product codes.
        /// </summary>
        /// <returns>List of product codes</returns>
        public List<int> GetDongleLicenseEntries()
        {
            try
            {
                // The first use of DataConvertHelper runs its static constructor, which configures
                // AutoMapper globally.
                return DataConvertHelper.ConvertToLicenseEntryWrapper(CmReader.Create().GetAllLicenseEntries());
            }
            catch (Exception e)
            {
                Log.Error("GetLicenseEntries throws exception: " + e);
            }

            return new List<int>();
        }

        #endregion Methods
    }
}
