/*
 * Represents a named state; the name passed in is what ToString returns, and optional entry and
 * leave actions can be attached afterwards.
 */
namespace Evvovik.PortalClient.InfrastructureService.StateMachine
{
    /// <summary>
    /// Describes the current state of the system
    /// </summary>
    public class State
    {
        private readonly string state;
        public State(string state)
        {
            this.state = state;
        }

        public override string ToString()
        {

            return state;
        }

        public StateAction EntryAction { get; set; }

        public StateAction LeaveAction { get; set; }
    }
}
