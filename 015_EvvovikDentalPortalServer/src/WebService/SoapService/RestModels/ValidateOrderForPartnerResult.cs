/*
 * An IResult with a status code, session id and success flag. The three are set independently, so
 * nothing here keeps Status and OperationSuccessful in agreement.
 */
using System;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using Evvovik.DentalPortal.Server.Interface;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class ValidateOrderForPartnerResult : IResult
    {
        public ValidateOrderForPartnerResultCode Status { get; set; }
        public Guid SessionId { get; set; }
        public bool OperationSuccessful { get; set; }
    }
}
