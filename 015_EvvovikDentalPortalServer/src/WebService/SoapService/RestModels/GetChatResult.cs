/*
 * Single-chat result: the status plus one Chat, which nests its linked Order and through it
 * Customer data, alongside the session Guid and success flag.
 */
using System;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.Core.Converters;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class GetChatResult : IResult
    {
        public wsGetChatResultCode Status { get; set; }

        public Chat Chat { get; set; }
        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }
    }
}
