using System.Collections.Generic;
using System.Linq;

namespace Evvovik.PortalClient.InfrastructureService.StateMachine
{
    /// <summary>
    /// The transition table of a states manager, keyed by Transition.GetHashCode(initial state, trigger).
    /// </summary>
    public class Transitions : Dictionary<int, Transition>
    {
        public void Add(Transition transition)
        {
            this[transition.GetHashCode()] = transition;
        }

        /// <summary>
        /// The transition that the trigger starts from the state; KeyNotFoundException when there is none.
        /// </summary>
        public Transition this[State state, StateEventArgs sevent]
        {
            get { return this[Transition.GetHashCode(state, sevent)]; }
        }

        public bool isExistingTransition(State initialState, State finalState)
        {
            return Values.Any(t => t.InitialState == initialState && t.FinalState == finalState);
        }
    }
}
