using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// The client's form of the server's wsUserGuid (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class UserGuid : Entity
    {
    }
}
