/*
 * Connects a SignalR client to the launcher's plugin address with a proxy for "statusHub" and
 * checks that the connection reaches the Connected state.
 */
using Evvovik.Tests.Launcher;
using Microsoft.AspNet.SignalR.Client;
using Xunit;

namespace Evvovik.Tests.ServerStatus
{
    /// <summary>
    /// StatusHub (009) is found among the launcher's plugins and served by MapSignalR.
    /// </summary>
    [Collection("Launcher")]
    public class StatusHubTest
    {
        /// <summary>
        /// The fixture parameter makes xUnit start the launcher before the test runs.
        /// </summary>
        public StatusHubTest(LauncherFixture launcher)
        {
        }

        [Fact]
        public void ASignalRClientConnectsToTheStatusHub()
        {
            using (var connection = new HubConnection(LauncherFixture.AppDomainAddress))
            {
                connection.CreateHubProxy("statusHub");
                // The result of the 30 s wait is not checked; the state assertion decides the
                // test.
                connection.Start().Wait(30000);
                Assert.Equal(ConnectionState.Connected, connection.State);
            }
        }
    }
}
