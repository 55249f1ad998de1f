using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Evvovik.PortalClient.DataService.RuntimeData;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.InfrastructureService;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using Evvovik.Tests.PortalClientDataService;
using Evvovik.Tests.PortalController;
using Xunit;

namespace Evvovik.Tests.PortalClientInfrastructure
{
    /// <summary>
    /// The lab client's order comment. Leaving the check-order view (step menu hide or close) saves the
    /// view's comment through UpdateOrderCommentAsync; the step menu and the views need WPF, which Mono
    /// lacks, so the save is called here as the step menu calls it, on a manager made without its
    /// constructor (FakePortalClient's empty PresentationFramework lets the type load).
    /// </summary>
    public class InlabStatesManagerTests : IDisposable
    {
        /// <summary>Plays the portal client data: keeps the arguments of SaveOrderCommentAsync.</summary>
        private sealed class PortalClientData : RealProxy
        {
            public object[] Saved;

            public PortalClientData() : base(typeof(IPortalClientData)) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Assert.Equal(nameof(IPortalClientData.SaveOrderCommentAsync), call.MethodName);
                Saved = call.Args;
                return new ReturnMessage(Task.FromResult(new SaveOrderCommentResult()), null, 0, call.LogicalCallContext, call);
            }
        }

        public InlabStatesManagerTests() => AppDomain.CurrentDomain.AssemblyResolve += FakePortalClient.ResolvePresentationFramework;

        public void Dispose() => AppDomain.CurrentDomain.AssemblyResolve -= FakePortalClient.ResolvePresentationFramework;

        [Fact]
        public async Task TheCommentOfTheCheckOrderViewIsSavedOnTheOrder()
        {
            var order = new Order { Uid = Guid.NewGuid() };
            var data = new PortalClientData();
            var manager = (InlabStatesManager)FormatterServices.GetUninitializedObject(typeof(InlabStatesManager));
            manager.RuntimeData = new RuntimeData(null, null, null) { CurrentOrder = order };
            manager.MessageHandler = new RecordingMessageHandler();
            typeof(StatesManager).GetField("portalClientData", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, data.GetTransparentProxy());

            await manager.UpdateOrderCommentAsync("Shade A2, please");

            Assert.Equal(new object[] { order.Uid, "Shade A2, please" }, data.Saved);
            Assert.Equal("Shade A2, please", Assert.Single(order.OrderComments).Comment);
        }
    }
}
