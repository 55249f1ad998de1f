/*
 * Checks that each plugin's OrthoOrderRepository asks the order service for ortho labs with the
 * session id and the lab identifier it is given, and maps the answer into a result with a receiver
 * list. A RealProxy stands in for the service interface: it accepts only
 * GetOrthoLabsSelectListAsync, keeps the two arguments and returns a prepared answer as a
 * completed task. RecordingMessageHandler collects what each repository reports. AutoMapper is
 * configured before each test, because the repositories map the service types to domain types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain.Model.Results;
using Evvovik.Tests.PortalClientDataService;
using Xunit;
using GetFavoriteLabsResultCode = Evvovik.PortalClient.Domain.Model.Enum.GetFavoriteLabsResultCode;
using WsResultCode = Evvovik.DentalPortal.Server.Interface.GetFavoriteLabsResultCode;

namespace Evvovik.Tests.PortalClientPlugins
{
    /// <summary>
    /// The receiver list of each portal client plugin's order flow (FixedLab 014, Melrora 045, CysaRen 046)
    /// is filled from the ortho labs that the order service lists for the lab identifier (the product's
    /// part after '@'). The states managers and views that drive the flow need WPF, which Mono lacks; the
    /// repositories that fetch the list load without it.
    /// </summary>
    public class OrthoLabsRepositoryTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so the mapping is configured before every run.
        /// </summary>
        public OrthoLabsRepositoryTests()
        {
            new AutoMapperWrapper().Configure();
        }

        /// <summary>Plays the order service: answers GetOrthoLabsSelectListAsync and keeps its arguments.</summary>
        private sealed class OrthoLabsService : RealProxy
        {
            /// <summary>
            /// The prepared answer, returned for every call.
            /// </summary>
            private readonly wsGetFavoriteLabsSelectListResult answer;
            /// <summary>
            /// Set by Invoke from the call's arguments, for the tests to check afterwards.
            /// </summary>
            public Guid SessionId;
            public string LabIdentifier;

            /// <summary>
            /// Passing the interface type lets GetTransparentProxy return an object that implements
            /// it.
            /// </summary>
            public OrthoLabsService(wsGetFavoriteLabsSelectListResult answer) : base(typeof(SiICerecConnectOrderAsync))
            {
                this.answer = answer;
            }

            /// <summary>
            /// Every call on this object arrives at Invoke as a message.
            /// </summary>
            public SiICerecConnectOrderAsync Client => (SiICerecConnectOrderAsync)GetTransparentProxy();

            /// <summary>
            /// Any other method fails the assertion. Argument 0 is taken as the session id and
            /// argument 1 as the lab identifier; the ReturnMessage makes a completed task with the
            /// answer the method's return value, with no out arguments.
            /// </summary>
            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                Assert.Equal(nameof(SiICerecConnectOrderAsync.GetOrthoLabsSelectListAsync), call.MethodName);
                SessionId = (Guid)call.Args[0];
                LabIdentifier = (string)call.Args[1];
                return new ReturnMessage(Task.FromResult(answer), null, 0, call.LogicalCallContext, call);
            }
        }

        /// <summary>
        /// Builds the plugin's own repository and passes the plugin name as the lab identifier; any
        /// name other than FixedLab or Melrora goes to CysaRen.
        /// </summary>
        private static Task<GetFavoriteReceiversSelectListResult> getOrthoLabs(string plugin, OrthoLabsService service, RecordingMessageHandler handler, Guid sessionId)
        {
            switch (plugin)
            {
                case "FixedLab": return new PortalClient.FixedLab.Repository.OrthoOrderRepository(service.Client, handler).GetOrthoLabsSelectListAsync(sessionId, plugin);
                case "Melrora": return new PortalClient.Melrora.Repository.OrthoOrderRepository(service.Client, handler).GetOrthoLabsSelectListAsync(sessionId, plugin);
                default: return new PortalClient.CysaRen.Repository.OrthoOrderRepository(service.Client, handler).GetOrthoLabsSelectListAsync(sessionId, plugin);
            }
        }

        [Theory]
        [InlineData("FixedLab")]
        [InlineData("Melrora")]
        [InlineData("CysaRen")]
        public async Task The_ortho_labs_of_the_lab_identifier_become_the_receivers(string plugin)
        {
            var labId = Guid.NewGuid();
            // A successful answer with one lab, whose id and name must come back as the single
            // receiver.
            var service = new OrthoLabsService(new wsGetFavoriteLabsSelectListResult(Guid.Empty)
            {
                Status = WsResultCode.GetFavoriteLabsSuccessful,
                LabList = new List<wsLab> { new wsLab { Uid = labId, LabName = "Ortho Lab" } },
            });
            var handler = new RecordingMessageHandler();
            var sessionId = Guid.NewGuid();

            var result = await getOrthoLabs(plugin, service, handler, sessionId);

            Assert.Equal(sessionId, service.SessionId);
            // The lab identifier reaches the service unchanged, e.g. "Melrora" in, "Melrora" out.
            Assert.Equal(plugin, service.LabIdentifier);
            Assert.Equal(GetFavoriteLabsResultCode.GetFavoriteLabsSuccessful, result.Status);
            var receiver = Assert.Single(result.ReceiverList);
            Assert.Equal(labId, receiver.Uid);
            Assert.Equal("Ortho Lab", receiver.Name);
            // Exactly one message, starting with the status name and a space.
            Assert.StartsWith("Successful ", Assert.Single(handler.Calls));
        }

        [Fact]
        public async Task An_invalid_session_is_reported_and_the_list_comes_back_without_labs()
        {
            // InvalidSession with no LabList set, as the service would answer a dead session.
            var service = new OrthoLabsService(new wsGetFavoriteLabsSelectListResult(Guid.Empty) { Status = WsResultCode.InvalidSession });
            var handler = new RecordingMessageHandler();

            var result = await getOrthoLabs("FixedLab", service, handler, Guid.NewGuid());

            Assert.Equal(GetFavoriteLabsResultCode.InvalidSession, result.Status);
            // Either form counts as "no labs": a null list or an empty one.
            Assert.True(result.ReceiverList == null || result.ReceiverList.Count == 0);
            Assert.StartsWith("InvalidSession ", Assert.Single(handler.Calls));
        }
    }
}
