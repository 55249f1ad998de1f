/*
 * Tests the flat order list call against an HttpListener on loopback that answers for the server.
 * answer waits for one request, checks its URL, stores the request body and replies with a fixed
 * status and JSON. Each test starts answer before calling getList and awaits it afterwards. That
 * way the listener is already waiting when the request comes, and the body is stored before it is
 * parsed. The success test checks the request JSON and the mapped order. The other tests check how
 * HTTP statuses, server codes and an empty body turn into result codes and handler calls.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Evvovik.PortalClient.DataService.Repository;
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Evvovik.Tests.PortalClientDataService
{
    /// <summary>
    /// The order list over the portal server's REST api (PortalClientRepository.GetFlatOrderListAsync):
    /// an HttpListener on 127.0.0.1 plays the server's "PortalClient/GetPortalClientOrderList".
    /// </summary>
    public class OrderListRepositoryTests : IDisposable
    {
        private readonly HttpListener server = new HttpListener();
        private readonly string baseAddress;
        /// <summary>
        /// Written by answer; read only after the served task has been awaited.
        /// </summary>
        private string requestBody;

        public OrderListRepositoryTests()
        {
            // xUnit builds a new instance per test, so each test gets configured mappings and its
            // own listener.
            new AutoMapperWrapper().Configure();
            // Binding to port 0 lets the system pick a free port. The probe is then stopped so
            // that HttpListener can take that port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            // The prefix ends in "/" as HttpListener requires. It is also the base address handed
            // to the repository.
            baseAddress = "http://127.0.0.1:" + port + "/api/";
            server.Prefixes.Add(baseAddress);
            server.Start();
        }

        /// <summary>
        /// Closing the listener frees the port after each test.
        /// </summary>
        public void Dispose() => server.Close();

        /// <summary>Answers the next request with the status code and JSON body, keeping the request body.</summary>
        private async Task answer(HttpStatusCode statusCode, string json)
        {
            var context = await server.GetContextAsync();
            // The repository must append the route to the base address it was given; any other URL
            // fails the served task.
            Assert.Equal(baseAddress + "PortalClient/GetPortalClientOrderList", context.Request.Url.ToString());
            using (var reader = new StreamReader(context.Request.InputStream))
                requestBody = await reader.ReadToEndAsync();
            byte[] body = Encoding.UTF8.GetBytes(json);
            context.Response.StatusCode = (int)statusCode;
            context.Response.ContentType = "application/json";
            // The length is set before writing; Close then sends the response.
            context.Response.ContentLength64 = body.Length;
            await context.Response.OutputStream.WriteAsync(body, 0, body.Length);
            context.Response.Close();
        }

        private Task<Evvovik.PortalClient.Domain.Model.Results.GetFlatPortalClientOrderListResult> getList(RecordingMessageHandler handler, Guid sessionId)
        {
            // Requests two states, page 0 with 20 per page, sorted by OrderDate descending, with
            // search "Smith". The success test finds these values in the request body.
            return new PortalClientRepository(null, handler).GetFlatOrderListAsync(sessionId, baseAddress,
                new List<OrderState> { OrderState.Ordered, OrderState.Accepted }, false, 0, 20, "OrderDate", SortDirection.descending,
                null, "Smith", UserRole.Purchaser, UserRole.Purchaser);
        }

        [Fact]
        public async Task AServerOrderListIsMappedToOrdersAndReportedAsSuccessful()
        {
            var handler = new RecordingMessageHandler();
            var sessionId = Guid.NewGuid();
            var receiverId = Guid.NewGuid();
            // Status 1 is expected to become GetOrderListSuccessful and State 2 to become Ordered.
            // The receiver fields become the Contractor, and [4712,4713] becomes "4712, 4713".
            var served = answer(HttpStatusCode.OK, "{\"Status\":1,\"TotalCount\":1,\"Orders\":[{\"Uid\":\"" + Guid.NewGuid() + "\",\"OrderNumber\":4711," +
                "\"State\":2,\"ReceiverName\":\"Lab Nord\",\"ReceiverUid\":\"" + receiverId + "\",\"PatientFirstName\":\"Ann\",\"PatientLastName\":\"Smith\"," +
                "\"FollowUpOrderNumbers\":[4712,4713]}]}");

            var result = await getList(handler, sessionId);
            // Awaiting here surfaces any assertion that failed inside answer, such as a wrong URL.
            await served;

            var sent = JObject.Parse(requestBody);
            Assert.Equal(sessionId, (Guid)sent["SessionId"]);
            Assert.Equal("Smith", (string)sent["SearchString"]);
            // Both requested states must be serialized into OrderStates.
            Assert.Equal(2, ((JArray)sent["OrderStates"]).Count);

            Assert.Equal(GetOrderListResultCode.GetOrderListSuccessful, result.Status);
            Assert.Equal(1, result.TotalCount);
            var order = Assert.Single(result.Orders);
            Assert.Equal(4711, order.OrderNumber);
            Assert.Equal(OrderState.Ordered, order.State);
            Assert.Equal(receiverId, order.Contractor.Uid);
            Assert.Equal("Lab Nord", order.Contractor.Name);
            Assert.Equal("Smith", order.Patient.LastName);
            Assert.Equal("4712, 4713", order.FollowUpOrderNumberString);
            Assert.StartsWith("Successful PortalClientService_GetFlatPortalClientOrderListAsync_MethodNameResultSuccessful", Assert.Single(handler.Calls));
        }

        /// <summary>
        /// The server code in the body picks the result. Unauthorized with 3 gives InvalidSession,
        /// and with 4 gives InsufficientPermission. A 500 with 2 gives GetOrderListFailed through
        /// the UnknownError handler.
        /// </summary>
        [Theory]
        [InlineData(HttpStatusCode.Unauthorized, 3, GetOrderListResultCode.InvalidSession, "InvalidSession")]
        [InlineData(HttpStatusCode.Unauthorized, 4, GetOrderListResultCode.InsufficientPermission, "InsufficientPermission")]
        [InlineData(HttpStatusCode.InternalServerError, 2, GetOrderListResultCode.GetOrderListFailed, "UnknownError")]
        public async Task AFailedCodeIsMappedAndHandedToItsHandler(HttpStatusCode statusCode, int serverCode, GetOrderListResultCode expected, string handlerCalled)
        {
            var handler = new RecordingMessageHandler();
            var served = answer(statusCode, "{\"Status\":" + serverCode + ",\"Orders\":null}");

            var result = await getList(handler, Guid.NewGuid());
            await served;

            Assert.Equal(expected, result.Status);
            // "Orders": null still yields an empty list, not null.
            Assert.Empty(result.Orders);
            // The trailing space keeps the prefix "Unknown" from matching "UnknownError".
            Assert.StartsWith(handlerCalled + " ", Assert.Single(handler.Calls));
        }

        [Fact]
        public async Task AnErrorWithAnEmptyBodyStaysUnknownAndIsReported()
        {
            var handler = new RecordingMessageHandler();
            // With no JSON to read a code from, the status stays unknown and one "Failed" entry is
            // recorded.
            var served = answer(HttpStatusCode.InternalServerError, "");

            var result = await getList(handler, Guid.NewGuid());
            await served;

            Assert.Equal(GetOrderListResultCode.unknown, result.Status);
            Assert.StartsWith("Failed ", Assert.Single(handler.Calls));
        }
    }
}
