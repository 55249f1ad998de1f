/*
 * Order list result built from flat rows; TotalCount is kept apart from Orders, so it can differ
 * from Orders.Count, and Status uses wsGetOrderListResultCode.
 */
using System;
using System.Collections.Generic;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.Core.Converters;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class GetFlatPortalClientOrderListResult : IResult
    {
        public wsGetOrderListResultCode Status { get; set; }

        public List<FlatPortalClientOrder> Orders { get; set; }

        public Guid SessionId { get; set; }

        public int TotalCount { get; set; }
        public bool OperationSuccessful { get; set; }
    }
}
