/*
 * Flattened order row for list views: instead of the nested Customer objects in Order it carries
 * receiver and purchaser names and Guids, and indications and teeth as single strings.
 */
using System;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.Core.Converters;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class FlatListOrder
    {
        public Guid Uid { get; set; }

        public long OrderNumber { get; set; }

        public wsOrderState State { get; set; }

        public string ReceiverName { get; set; }

        public string PurchaserName { get; set; }

        public string PatientFirstName { get; set; }

        public string PatientLastName { get; set; }

        public string Indications { get; set; }

        public string Teeth { get; set; }

        public Guid ReceiverUid { get; set; }

        public Guid PurchaserUid { get; set; }

        /// <summary>
        /// Both dates are nullable, so rows without a return or order date carry null rather than a
        /// default DateTime.
        /// </summary>
        public DateTime? ReturnDate { get; set; }

        public DateTime? OrderDate { get; set; }
    }
}
