using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    /// <summary>
    /// The client's form of the server's wsUpdatePortalClientResult (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class UpdatePortalClientResult
    {
        public UpdatePortalClientResultCode Status { get; set; }
        public Guid SessionId { get; set; }
        public AssemblyFile PortalClientAssemblyFile { get; set; }
        public AssemblyFile PortalClientResourceFile { get; set; }
        public AssemblyFile PortalClientSysResourceFile { get; set; }
        public bool NeedsMainAssemblyUpdate { get; set; }
        public bool UpdateIsCritical { get; set; }
        public int UpdateWaitingPeriod { get; set; }
        public bool OperationSuccessful { get; set; }
    }
}
