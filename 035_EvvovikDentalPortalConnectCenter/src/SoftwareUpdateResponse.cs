/*
 * Pairs a found update with the product it targets and its session id.
 */
using System;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClient
{
    public class SoftwareUpdateResponse
    {
        public SoftwareProductClient ForProduct { get; set; }
        public SoftwareUpdate Update { get; set; }
        public Guid SessionId { get; set; }
    }
}
