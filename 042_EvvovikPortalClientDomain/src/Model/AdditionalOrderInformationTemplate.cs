using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// The client's form of the server's wsAdditionalOrderInformationTemplate (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class AdditionalOrderInformationTemplate : AdditionalOrderInformation
    {
        public string DefaultValue { get; set; }
        public bool IsActivated { get; set; }
    }
}
