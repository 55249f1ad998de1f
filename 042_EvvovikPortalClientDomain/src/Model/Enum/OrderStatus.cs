using System;

namespace Evvovik.PortalClient.Domain.Model.Enum
{
    /// <summary>
    /// None is 0 and is the default before order creation starts.
    /// </summary>
    public enum OrderStatus
    {
        None,
        OrderIsBeingCreated,
        CreatingOrderEnded,
        // named by the portal client's states managers (043)
        CANCELLING,
        Cancel,
        Exit,
        Invalid,
    }
}
