using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// The client's form of the server's wsAdditionalOrderInformation (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class AdditionalOrderInformation : Entity
    {
        public string Name { get; set; }
        public string Id { get; set; }
        public AdditionalOrderInformationType Type { get; set; }
        public string PossibleValues { get; set; }
        public int Position { get; set; }
        public bool IsMandatory { get; set; }
    }
}
