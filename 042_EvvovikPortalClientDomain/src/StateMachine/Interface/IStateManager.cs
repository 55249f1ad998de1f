/*
 * Declares the state machine's contract. It exposes the current States value, checks a state for a
 * sender, and runs a step-menu function asynchronously, with access to IRuntimeData.
 */
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using SiCommonPortalInterface;
using System.Collections.Generic;
using System.Threading.Tasks;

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
