/*
 * Extends the flat list row with client-facing fields such as the restoration summary, combined
 * patient name, archive flag and follow-up order numbers.
 */
using System.Collections.Generic;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.Core.Converters;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class FlatPortalClientOrder : FlatListOrder
    {
        public string InfinidentOrderID { get; set; }

        public string AbstractRestorationString { get; set; }

        public string PatientName { get; set; }

        public string PatientInternalId { get; set; }

        public bool ReturnTimeIsMandatory { get; set; }

        public bool IsDentalCasefileArchived { get; set; }

        /// <summary>
        /// Follow-ups are listed by order number, not by Guid or full row.
        /// </summary>
        public List<long> FollowUpOrderNumbers { get; set; }

        /// <summary>
        /// Refers to another FlatPortalClientOrder, so an order can nest its original, which can
        /// nest its own original in turn.
        /// </summary>
        public FlatPortalClientOrder OriginalOrder { get; set; }
    }
}
