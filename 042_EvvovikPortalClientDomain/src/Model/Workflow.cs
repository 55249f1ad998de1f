using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// The client's form of the server's wsWorkflow (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class Workflow : Entity
    {
        public string Name { get; set; }
        public VisibilityFilter VisibilityFilter { get; set; }
        public string MasterToken { get; set; }
    }
}
