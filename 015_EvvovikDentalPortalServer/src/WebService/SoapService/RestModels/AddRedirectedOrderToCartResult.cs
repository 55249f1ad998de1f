/*
 * Plain result object for adding a redirected order to a cart; the constructor takes the session
 * Guid, and Status and OperationSuccessful are set afterwards.
 */
using System;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class AddRedirectedOrderToCartResult : IResult
    {
        public AddRedirectedOrderToCartResult(Guid sessionId)
        {
            SessionId = sessionId;
        }


        public AddRedirectedOrderToCartResultCode Status { get; set; }

        public Guid SessionId { get; set; }
        public bool OperationSuccessful { get; set; }
    }
}
