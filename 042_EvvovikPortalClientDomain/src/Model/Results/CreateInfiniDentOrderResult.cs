using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    /// <summary>
    /// The client's form of the server's wsCreateInfiniDentOrderResult (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class CreateInfiniDentOrderResult
    {
        public Guid SessionId { get; set; }
        public CreateInfiniDentOrderResultCode Status { get; set; }
        public string SingleSignOnUrl { get; set; }
        public bool OperationSuccessful { get; set; }
        public bool TimeoutOccurred { get; set; }
    }
}
