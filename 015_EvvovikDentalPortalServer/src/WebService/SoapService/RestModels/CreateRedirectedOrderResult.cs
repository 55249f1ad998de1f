/*
 * Result of creating a redirected order, whose status type is CreateFollowUpOrderResultCode; the
 * constructor sets the session Guid.
 */
using System;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class CreateRedirectedOrderResult : IResult
    {
        public CreateRedirectedOrderResult(Guid sessionId)
        {
            SessionId = sessionId;
        }


        public CreateFollowUpOrderResultCode Status { get; set; }

        public Guid RedirectedOrderId { get; set; }

        /// <summary>
        /// Nullable, unlike RedirectedOrderId, so it can stay null when no order number is set.
        /// </summary>
        public long? OrderNumber { get; set; }

        public Guid SessionId { get; set; }
        public bool OperationSuccessful { get; set; }
    }
}
