using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// The client's form of the server's wsImageCatalog (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class ImageCatalog : Entity
    {
        public int SortOrder { get; set; }
        public string Text { get; set; }
    }
}
