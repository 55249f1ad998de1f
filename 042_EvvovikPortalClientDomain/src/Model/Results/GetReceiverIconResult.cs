using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    /// <summary>
    /// The client's form of the server's GetReceiverIconResult (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class GetReceiverIconResult
    {
        public GetLabIconResultCode Status { get; set; }
        public byte[] Icon { get; set; }
        public Guid SessionId { get; set; }
        public Guid ReceiverId { get; set; }
        public bool OperationSuccessful { get; set; }
    }
}
