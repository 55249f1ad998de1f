/*
 * Icon result for one receiver: the image travels as raw bytes in Icon, and ReceiverId names the
 * receiver the bytes belong to.
 */
using System;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.Core.Converters;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class GetReceiverIconResult : IResult
    {
        public GetLabIconResultCode Status { get; set; }

        public byte[] Icon { get; set; }

        public Guid SessionId { get; set; }

        public Guid ReceiverId { get; set; }
        public bool OperationSuccessful { get; set; }
    }
}
