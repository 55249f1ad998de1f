/*
 * Carries the numeric event id and optional parameter that drive a transition; both are fixed at
 * construction, while LastState starts null and can be set later.
 */
using System;

namespace Evvovik.PortalClient.InfrastructureService.StateMachine
{
    public class StateEventArgs : EventArgs
    {
        private readonly int id;
        private readonly object parameter;

        public int Id
        {
            get { return id; }
        }

        public object Parameter
        {
            get { return parameter; }
        }
        public State LastState { get; set; }

        /// <summary>
        /// Same as passing a null parameter.
        /// </summary>
        public StateEventArgs(int id)
            : this(id, null)
        {
        }

        public StateEventArgs(int id, object parameter)
        {
            LastState = null;
            this.id = id;
            this.parameter = parameter;
        }
    }
}
