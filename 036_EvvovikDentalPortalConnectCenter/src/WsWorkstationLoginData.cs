/*
 * Plain data bag of serial numbers, application name, version and key, machine identifiers and
 * license product codes, with no JSON attributes or ToString override.
 */
using System.Collections.Generic;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer
{
    public class WsWorkstationLoginData
    {
        /// <summary>
        /// Neither list is initialized here, so both stay null until assigned.
        /// </summary>
        public List<string> DongleSerialNumbers { get; set; }

        public string WorkstationSerialNumber { get; set; }

        public string ApplicationName { get; set; }

        public string ApplicationVersion { get; set; }

        public string ApplicationKey { get; set; }
        public string MacAddress { get; set; }
        public string HddSerial { get; set; }
        public string ProcessorId { get; set; }

        public List<string> LicenseProductCodes { get; set; }
    }
}
