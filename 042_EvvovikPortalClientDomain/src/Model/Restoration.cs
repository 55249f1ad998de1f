using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// The client's form of the server's wsRestoration (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class Restoration : Entity
    {
        public string Type { get; set; }
        public string BaseType { get; set; }
        public Material Material { get; set; }
        public MaterialClass MaterialClass { get; set; }
        public Shade FinalShade { get; set; }
        public Shade StumpShade { get; set; }
        public int SortOrder { get; set; }
        public List<RestorationElement> RestorationElements { get; set; } = new List<RestorationElement>();
        public string MetaInfo { get; set; }
    }
}
