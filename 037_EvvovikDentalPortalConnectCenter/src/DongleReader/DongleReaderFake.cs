using System.Collections.Generic;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;

namespace Evvovik.DentalPortal.ConnectCenter.SoftwareUpdates.DongleReader
{
    /// <summary>
    /// fake implementation of dongle reader interface
    /// </summary>
    public class DongleReaderFake : IDongleReader
    {
        #region Methods

        /// <summary>
        /// Gets the dongle serials.
        /// </summary>
        /// <returns>List of dongle serials</returns>
        public List<string> GetDongleSerials()
        {
            // Fixed data so update checks can run without a dongle attached; the list is new on
            // each call, so callers may change it.
            return new List<string>
            {
                "159960"
            };
        }

        /// <summary>
        /// Gets the product codes.
        /// </summary>
        /// <returns>List of product codes</returns>
        public List<int> GetDongleLicenseEntries()
        {
            // One fixed license entry, returned as a new list on each call.
            return new List<int>
            {
                42
            };
        }

        #endregion Methods
    }
}
