/*
 * Tests the repository's lab lookup by id against a RealProxy that implements the customer service
 * interface. The proxy allows only GetLabByIdAsync and returns a fixed result. The test checks
 * that the status and lab are mapped into the client's own types and that success is reported once
 * to the recording handler.
 */
using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading.Tasks;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.SoapService;
using Evvovik.PortalClient.DataService.Repository;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Xunit;
using GetLabResultCode = Evvovik.PortalClient.Domain.Model.Enum.GetLabResultCode;

namespace Evvovik.Tests.PortalClientDataService
{
    /// <summary>The lab lookup by id (CustomerRepository.GetLabByIdAsync) over the customer service.</summary>
    public class CustomerRepositoryTests
    {
        /// <summary>Plays the customer service: answers GetLabByIdAsync with the given reply.</summary>
        private sealed class CustomerService : RealProxy
        {
            /// <summary>
            /// Returned unchanged for every allowed call.
            /// </summary>
            private readonly wsGetLabCompleteResult answer;

            public CustomerService(wsGetLabCompleteResult answer) : base(typeof(SiICustomerAsync))
            {
                this.answer = answer;
            }

            /// <summary>
            /// The transparent proxy routes every interface call into Invoke.
            /// </summary>
            public SiICustomerAsync Client => (SiICustomerAsync)GetTransparentProxy();

            public override IMessage Invoke(IMessage msg)
            {
                var call = (IMethodCallMessage)msg;
                // A call to any other method fails the test.
                Assert.Equal(nameof(SiICustomerAsync.GetLabByIdAsync), call.MethodName);
                // Task.FromResult makes the awaited service call complete at once; there are no
                // out arguments, so the array is null with count 0.
                return new ReturnMessage(Task.FromResult(answer), null, 0, call.LogicalCallContext, call);
            }
        }

        [Fact]
        public async Task ALabFoundByIdIsMappedAndReportedAsSuccessful()
        {
            // Configures the mapping before the repository maps the service's result.
            new AutoMapperWrapper().Configure();
            var handler = new RecordingMessageHandler();
            var labId = Guid.NewGuid();
            // The lab's Uid is asserted after mapping; the result's constructor Guid is not.
            var service = new CustomerService(new wsGetLabCompleteResult(Guid.NewGuid())
            {
                Status = Evvovik.DentalPortal.Server.Interface.GetLabResultCode.GetLabSuccessful,
                Lab = new wsLabComplete { Uid = labId, CompanyName = "Lab Nord" }
            });

            var result = await new CustomerRepository(service.Client, handler).GetLabByIdAsync(Guid.NewGuid(), labId);

            Assert.Equal(GetLabResultCode.GetLabSuccessful, result.Status);
            Assert.Equal(labId, result.Lab.Uid);
            Assert.Equal("Lab Nord", result.Lab.CompanyName);
            // Exactly one handler call is expected, beginning with the handler kind and the method
            // resource name.
            Assert.StartsWith("Successful DDS_0595_DataDownloadFinished", Assert.Single(handler.Calls));
        }
    }
}
