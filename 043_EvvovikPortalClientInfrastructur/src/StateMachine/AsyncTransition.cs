/*
 * Defines a transition whose work runs asynchronously: the base transition gets a null synchronous
 * action, and the asynchronous action is kept separately and exposed read-only.
 */
namespace Evvovik.PortalClient.InfrastructureService.StateMachine
{
    /// <summary>
    /// A Transition for asynchronous actions
    /// </summary>
    public class AsyncTransition : Transition
    {
        private readonly StateAsyncAction _stateAsyncAction;

        public StateAsyncAction AsyncAction
        {
            get { return _stateAsyncAction; }
        }
        public AsyncTransition(State initialState, StateEventArgs sevent, State finalState, StateAsyncAction asyncAction)
            : base (initialState, sevent, finalState, null)
        {
            _stateAsyncAction = asyncAction;
        }
    }
}
