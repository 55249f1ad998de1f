/*
 * Receiver select-list result; its status type is GetFavoriteLabsResultCode, the receivers are
 * Customer objects, and LabLock is an extra flag set next to the list.
 */
using System;
using System.Collections.Generic;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.Core.Converters;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class GetFavoriteReceiversSelectListResult : IResult
    {
        public GetFavoriteLabsResultCode Status { get; set; }

        public List<Customer> ReceiverList { get; set; }

        public Guid SessionId { get; set; }

        public bool LabLock { get; set; }
        public bool OperationSuccessful { get; set; }
    }
}
