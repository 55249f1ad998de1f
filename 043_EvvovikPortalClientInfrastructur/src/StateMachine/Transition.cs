using System;

namespace Evvovik.PortalClient.InfrastructureService.StateMachine
{

    /// <summary>
    /// Machine state transition.
    /// </summary>
    public class Transition
    {
        private readonly State _initialState;
        private readonly StateEventArgs _eventArgs;
        private readonly State _finalState;
        private readonly StateAction _stateAction;
        private readonly bool _autoMode;
        private readonly Transition _autoTransition;

        /// <summary>
        /// Gets the initial state of the transition.
        /// </summary>
        public State InitialState
        {
            get { return _initialState; }
        }

        /// <summary>
        /// Gets the event arguments for the transition.
        /// </summary>
        public StateEventArgs EventArgs
        {
            get { return _eventArgs; }
        }

        /// <summary>
        /// Gets the final state of the transition.
        /// </summary>
        public State FinalState
        {
            get { return _finalState; }
        }

        /// <summary>
        /// Gets the associated action of the transition.
        /// </summary>
        public StateAction Action
        {
            get { return _stateAction; }
        }

        /// <summary>
        /// Gets a value indicating whether the transition is should be executed automatically.
        /// </summary>
        public bool AutoMode
        {
            get { return _autoMode; }
        }

        /// <summary>
        /// Gets the associated automatic transition.
        /// </summary>
        public Transition AutoTransition
        {
            get { return _autoTransition; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Transition"/> class with the specified parameters.
        /// </summary>
        /// <param name="initialState">The initial state of the transition.</param>
        /// <param name="sevent">The associated event of the transition.</param>
        /// <param name="finalState">The final state of the transition.</param>
        /// <param name="action">The associated action of the transition.</param>
        public Transition(State initialState, StateEventArgs sevent, State finalState, StateAction action)
        {
            _initialState = initialState;
            _eventArgs = sevent;
            _finalState = finalState;
            _stateAction = action;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Transition"/> class with the specified parameters.
        /// </summary>
        /// <param name="initialState">The initial state of the transition.</param>
        /// <param name="sevent">The associated event of the transition.</param>
        /// <param name="finalState">The final state of the transition.</param>
        /// <param name="action">The associated action of the transition.</param>
        /// <param name="autoMode">if set to <c>true</c> sets the auto mode of the transition.</param>
        /// <param name="autoTransition">The associated automatic transition.</param>
        public Transition(State initialState, StateEventArgs sevent, State finalState, StateAction action, bool autoMode, Transition autoTransition)
            : this(initialState, sevent, finalState, action)
        {
            // With the four-argument constructor, AutoMode stays false and AutoTransition stays
            // null.
            _autoMode = autoMode;
            _autoTransition = autoTransition;
        }

        /// <summary>
        /// Returns an hashcode for the transition.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash covers only the initial state and the event, so transitions that differ
            // only in final state or action hash alike.
            return GetHashCode(_initialState, _eventArgs);
        }

        /// <summary>
        /// Generates an hashcode for a Transition from the initial state and event argument.
        /// </summary>
        public static int GetHashCode(State state, StateEventArgs sevent)
        {
            // Shifting the state hash left 8 bits leaves the low 8 bits for the event Id. For
            // example, a state hash of 3 and an Id of 5 give (3 << 8) + 5 = 773. Distinct pairs
            // stay distinct only while Id is between 0 and 255; a larger or negative Id can
            // collide with another state's range. High bits of the state hash are shifted out, and
            // a null state or event throws here.
            return (state.GetHashCode() << 8) + sevent.Id;
        }

        /// <summary>
        /// Returns a string representation of the transition.
        /// </summary>
        public override string ToString()
        {
            // The event is left out, so two transitions between the same states print the same
            // text.
            return String.Format("{0} -> {1}", InitialState, FinalState);
        }
    }
}
