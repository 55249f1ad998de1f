using System.Collections.Generic;
using Evvovik.PortalClient.Domain.StateMachine;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using Xunit;

namespace Evvovik.Tests.PortalClientInfrastructure
{
    /// <summary>
    /// A states manager's transition table as its BuildTransitionsTable fills it: changeStateAsync(States.X)
    /// fires the trigger with X's number, looked up together with the active state.
    /// </summary>
    public class TransitionTableTests
    {
        [Fact]
        public void LoginAndSubmitAreFoundFromTheirStatesOnly()
        {
            var start = new State(States.Start.ToString());
            var login = new State(States.Login.ToString());
            var orderList = new State(States.OrderList.ToString());
            var submitCart = new State(States.SubmitCart.ToString());
            var table = new Transitions();
            table.Add(new AsyncTransition(start, new StateEventArgs((int)States.Login), login, null));
            table.Add(new AsyncTransition(login, new StateEventArgs((int)States.OrderList), orderList, null));
            table.Add(new Transition(orderList, new StateEventArgs((int)States.SubmitCart), submitCart, null));
            table.Add(new AsyncTransition(submitCart, new StateEventArgs((int)States.OrderList), orderList, null));

            // Login from the start state, then the order list, then submit the cart.
            Transition toLogin = table[start, new StateEventArgs((int)States.Login, true)];
            Assert.Same(login, toLogin.FinalState);
            Assert.IsType<AsyncTransition>(toLogin);
            Assert.Same(orderList, table[login, new StateEventArgs((int)States.OrderList)].FinalState);
            Transition toSubmit = table[orderList, new StateEventArgs((int)States.SubmitCart)];
            Assert.Same(submitCart, toSubmit.FinalState);
            Assert.IsNotType<AsyncTransition>(toSubmit);

            // A trigger that the active state has no row for is not a transition.
            Assert.False(table.ContainsKey(Transition.GetHashCode(start, new StateEventArgs((int)States.SubmitCart))));
            Assert.Throws<KeyNotFoundException>(() => table[login, new StateEventArgs((int)States.SubmitCart)]);
            Assert.True(table.isExistingTransition(submitCart, orderList));
            Assert.False(table.isExistingTransition(submitCart, start));
        }
    }
}
