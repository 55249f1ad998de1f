using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// The client's form of the server's wsRegion (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class Region : Entity
    {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
