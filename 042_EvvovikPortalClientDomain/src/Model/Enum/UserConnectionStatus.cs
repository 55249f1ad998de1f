using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// Unknown is 0, so a connection not yet checked reads as Unknown.
    /// </summary>
    public enum UserConnectionStatus
    {
        Unknown,
        Valid,
        Invalid,
    }
}
