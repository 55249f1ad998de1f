/*
 * Returns a CustomerComplete, the fuller customer model, with a GetCustomerResultCode status and
 * the session Guid; Customer is a reference and stays null until assigned.
 */
using System;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.Core.Converters;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class GetCustomerCompleteResult : IResult
    {
        public Guid SessionId { get; set; }

        public GetCustomerResultCode Status { get; set; }

        public CustomerComplete Customer { get; set; }
        public bool OperationSuccessful { get; set; }
    }
}
