/*
 * Single-order result: the status, the full Order with its nested Customer, patient, file and
 * restoration data, the session Guid and the success flag.
 */
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.Core.Converters;
using System;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class GetOrderResult : IResult
    {
        public GetOrderResultCode Status { get; set; }

        public Order Order { get; set; }

        public Guid SessionId { get; set; }
        public bool OperationSuccessful { get; set; }
    }
}
