/*
 * Checks that the time service manager passes a failed server time request on to the hub as
 * ReceiveFailed. One RealProxy class plays both the authentication data, registered in a real
 * Unity container, and the hub, set into the StatesManager base's private field. The manager is
 * made without its constructor, so only those fields and the message handler are set.
 */
using System;
using System.Reflection;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model.Nova;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.PortalClient.Domain.RuntimeData.Interface;
using Evvovik.PortalClient.InfrastructureService;
using Evvovik.PortalClient.InfrastructureService.StateMachine;
using Evvovik.Tests.PortalClientDataService;
using Evvovik.Tests.PortalController;
using Unity;
using Xunit;

namespace Evvovik.Tests.PortalClientInfrastructure
{
    /// <summary>
    /// The server time that the time service hands the host: a time request the server answers as failed
    /// is reported as failed. The manager is made without its constructor (see InlabStatesManagerTests).
    /// </summary>
    public class TimeserviceManagerTests : IDisposable
    {
        /// <summary>Plays the authentication data (login, time with the given status, logout) or the hub (keeps the reported message).</summary>
        private sealed class Fake : RealProxy
        {
            /// <summary>
            /// First argument of the last CallSetDateTime call; null until the hub has been told.
            /// </summary>
            public object Reported;

            public Fake(Type type) : base(type) { }

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                object ret = null;
                // Login and logout answer empty results, and only the time request carries the
                // failed status. Any other call throws, so the test fails if the manager uses
                // another member of either interface.
                if (call.MethodName == nameof(IAuthenticationData.WorkstationLoginPortalClientAsync)) ret = Task.FromResult(new WorkstationLoginResult());
                else if (call.MethodName == nameof(IAuthenticationData.WorkstationLogoutAsync)) ret = Task.FromResult(new WorkstationLogoutResult());
                else if (call.MethodName == nameof(IAuthenticationData.GetDateTimeAsync)) ret = Task.FromResult(new GetDateTimeResult { Status = GetDateTimeResultCode.GetDateTimeFailed });
                else if (call.MethodName == nameof(IPortalManagerHub.CallSetDateTime)) Reported = call.Args[0];
                else throw new NotSupportedException(call.MethodName);
                return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
            }
        }

        public TimeserviceManagerTests() => AppDomain.CurrentDomain.AssemblyResolve += FakePortalClient.ResolvePresentationFramework;

        public void Dispose() => AppDomain.CurrentDomain.AssemblyResolve -= FakePortalClient.ResolvePresentationFramework;

        [Fact]
        public async Task AFailedTimeRequestIsReportedAsFailed()
        {
            var hub = new Fake(typeof(IPortalManagerHub));
            var container = new UnityContainer();
            // The container hands out this proxy for IAuthenticationData.
            container.RegisterInstance((IAuthenticationData)new Fake(typeof(IAuthenticationData)).GetTransparentProxy());
            var manager = (TimeserviceManager)FormatterServices.GetUninitializedObject(typeof(TimeserviceManager));
            manager.Container = container;
            manager.MessageHandler = new RecordingMessageHandler();
            typeof(StatesManager).GetField("portalManagerHub", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(manager, hub.GetTransparentProxy());

            // StartAsync reports the failure by returning false; its three arguments are left
            // null.
            Assert.False(await manager.StartAsync(null, null, null));
            Assert.Equal(DateTimeMessage.ReceiveFailed, hub.Reported);
        }
    }
}
