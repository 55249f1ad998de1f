using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    /// <summary>
    /// The client's form of the server's wsSaveOrderCommentResult (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class SaveOrderCommentResult
    {
        public SaveOrderCommentResultCode Status { get; set; }
        public Guid SessionId { get; set; }
        public bool OperationSuccessful { get; set; }
    }
}
