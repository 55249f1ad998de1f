using System;

namespace Evvovik.PortalClient.InfrastructureService.StateMachine
{

    /// <summary>
    /// Action to be executed when entering a new state.
    /// </summary>
    public delegate void StateAction(object sender, StateEventArgs eventArgs);
    /// <summary>
    /// Async action to be executed when entering a new state.
    /// </summary>
    public delegate System.Threading.Tasks.Task StateAsyncAction(object sender, StateEventArgs eventArgs);
}
