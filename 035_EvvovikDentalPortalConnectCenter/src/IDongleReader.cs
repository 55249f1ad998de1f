/*
 * Reads dongle serial numbers and license entries, each as a list.
 */
using System.Collections.Generic;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    public interface IDongleReader
    {
        List<string> GetDongleSerials();
        List<int> GetDongleLicenseEntries();
    }
}
