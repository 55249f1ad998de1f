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

        // The plugins (014, 045, 046) mark the partners of the labs they list as connected under
        // these names; each means a valid connection.
        CommercialConnection = Valid,
        Connected = Valid,
        Registered = Valid,
    }
}
