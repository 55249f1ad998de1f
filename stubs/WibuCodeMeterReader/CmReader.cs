// Stands for the reader of Wibu CodeMeter licence dongles (a device, not rebuilt here). This plain
// stand-in finds no dongle attached: no serials and no licence entries, so the checks resting on it stay.
using System.Collections.Generic;
using System.Linq;

namespace Evvovik.DentalPortal.Common.Tools.WibuCodeMeterReader
{
    /// <summary>One licence entry of a dongle.</summary>
    public class LicenseEntry
    {
        public string ProductCode { get; set; }
    }

    public class CmReader
    {
        public static CmReader Create()
        {
            return new CmReader();
        }

        /// <summary>Serial numbers of the attached dongles: none.</summary>
        public IEnumerable<string> GetSerialsOfDongles()
        {
            return Enumerable.Empty<string>();
        }

        /// <summary>Licence entries of the attached dongles: none.</summary>
        public IEnumerable<LicenseEntry> GetAllLicenseEntries()
        {
            return Enumerable.Empty<LicenseEntry>();
        }
    }
}
