using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// The client's form of the server's wsWhereFilter (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class WhereFilter : Entity
    {
        public string PropertyName { get; set; }
        public string Value { get; set; }
        public Operator Operator { get; set; }
    }
}
