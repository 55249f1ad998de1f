using System;
using System.Threading.Tasks;
using SiCommonPortalInterface;

namespace SiCommonPortalController
{
    /// <summary>
    /// Step menu of the host: the function it runs for a step menu item of the portal client
    /// (set by the controller unless the host handles the items itself).
    /// </summary>
    public static class LanreLixPortalStepMenuManager
    {
        public static Func<SiEPortalStepMenuItemFunction, Task> DoOwnStepMenuItemFunction { get; set; }
    }
}
