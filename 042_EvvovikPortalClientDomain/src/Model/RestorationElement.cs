using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// The client's form of the server's wsRestorationElement (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class RestorationElement : Entity
    {
        public int ToothNumber { get; set; }
        public string Type { get; set; }
        public string BaseType { get; set; }
        public string DesignMode { get; set; }
        public bool PreparationMarginDrawn { get; set; }
        public bool BaseLineDrawn { get; set; }
        public string MetaInfo { get; set; }
    }
}
