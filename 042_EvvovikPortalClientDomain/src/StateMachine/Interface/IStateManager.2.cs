/*
 * Declares the state manager contract: a settable IRuntimeData, checks and queries of the current
 * States value, and asynchronous execution of a step menu item function. It also exposes client
 * types and a product string.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using SiCommonPortalInterface;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;

namespace Evvovik.PortalClient.Domain.StateMachine.Interface
{
  public interface IStateManager
  {
    IRuntimeData RuntimeData { get; set; }
    bool CheckState(object sender, States state);
    States GetCurrentState();
    Task DoStepMenuItemFunctionAsync(SiEPortalStepMenuItemFunction itemFunction);
    IEnumerable<SiEPortalClientType> ClientTypes { get; }
    string Product { get; }
  }
}
