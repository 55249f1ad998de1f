using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    /// <summary>
    /// The client's form of the server's GetFavoriteReceiversSelectListResult (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class GetFavoriteReceiversSelectListResult
    {
        public GetFavoriteLabsResultCode Status { get; set; }
        public List<Company> ReceiverList { get; set; }
        public Guid SessionId { get; set; }
        public bool LabLock { get; set; }
        public bool OperationSuccessful { get; set; }
    }
}
