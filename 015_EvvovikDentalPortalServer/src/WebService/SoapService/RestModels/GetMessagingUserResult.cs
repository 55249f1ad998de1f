/*
 * Returns one MessagingUser, which extends UserComplete with online state and market, together
 * with the status code, session Guid and success flag.
 */
using System;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.Core.Converters;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class GetMessagingUserResult : IResult
    {
        public Guid SessionId { get; set; }

        public wsGetMessagingUserResultCode Status { get; set; }

        public MessagingUser MessagingUser { get; set; }
        public bool OperationSuccessful { get; set; }
    }
}
