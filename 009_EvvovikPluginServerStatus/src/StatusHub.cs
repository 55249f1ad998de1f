/*
 * Declares a SignalR hub that adds no members beyond those inherited from Hub.
 */
using Microsoft.AspNet.SignalR;

namespace Evvovik.Plugin.ServerStatus
{
    public class StatusHub : Hub
    {
    }
}
