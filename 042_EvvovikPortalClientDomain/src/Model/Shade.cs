using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// The client's form of the server's wsShade (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class Shade : Entity
    {
        public string Guide { get; set; }
        public string BaseGuide { get; set; }
        public string Color { get; set; }
    }
}
