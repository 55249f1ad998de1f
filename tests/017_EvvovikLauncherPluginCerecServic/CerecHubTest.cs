/*
 * SignalR clients talk to the "cerecHub" that the launcher serves at
 * LauncherFixture.AppDomainAddress. The tests expect RequestScan to be answered with
 * ReadyToWatchFile "ACK", and writing the id's .dixd file into ScanProgram's transfer folder to
 * raise DxdFileAvailable with the file's full path. StartScan is expected to start the scan
 * program, whose arguments ScanProgram reads back. The second test checks that a later request for
 * the same id from another connection is told as well.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Evvovik.Tests.Launcher;
using Microsoft.AspNet.SignalR.Client;
using Xunit;

namespace Evvovik.Tests.CerecService
{
    /// <summary>
    /// Tests in the "Launcher" collection share one LauncherFixture, and xUnit does not run them in
    /// parallel with each other.
    /// </summary>
    [Collection("Launcher")]
    public class CerecHubTest
    {
        private readonly LauncherFixture _launcher;

        public CerecHubTest(LauncherFixture launcher)
        {
            _launcher = launcher;
            // Runs before each test, so no call is made before the plugin's hub is served.
            PluginDomain.WaitUntilServing(launcher);
        }

        [Fact]
        public void SignalRClientRequestsAScanIsToldWhenTheFileComesAndStartsAScan()
        {
            var program = new ScanProgram(_launcher.Client);
            using (var connection = new HubConnection(LauncherFixture.AppDomainAddress))
            {
                var hub = connection.CreateHubProxy("cerecHub");
                // TrySetResult keeps a repeated callback from throwing; only the first value
                // counts.
                var ready = new TaskCompletionSource<string>();
                var available = new TaskCompletionSource<string>();
                hub.On<string>("ReadyToWatchFile", s => ready.TrySetResult(s));
                hub.On<string>("DxdFileAvailable", s => available.TrySetResult(s));
                // Handlers are registered before Start so the proxy subscribes to both callbacks
                // on the new connection.
                connection.Start().Wait();

                hub.Invoke("RequestScan", program.Patient("4800")).Wait();
                Assert.True(ready.Task.Wait(10000));
                Assert.Equal("ACK", ready.Task.Result);
                // Written only after the ACK, once the hub is watching the folder for this id.
                File.WriteAllText(Path.Combine(program.Transfer, "4800.dixd"), "scan");
                Assert.True(available.Task.Wait(10000));
                Assert.Equal(Path.Combine(program.Transfer, "4800.dixd"), available.Task.Result);

                hub.Invoke("StartScan", program.Patient("4801")).Wait();
                var arguments = program.Arguments();
                Assert.Contains("/id=4801", arguments);
                Assert.Contains("/company=dol3d", arguments);

                // An id that leaves the transfer folder has no file to watch.
                var error = Assert.Throws<AggregateException>(() => hub.Invoke("RequestScan", program.Patient("../4802")).Wait());
                // Wait wraps the hub's error in an AggregateException; the inner HubException
                // shows the server refused the request.
                Assert.IsType<HubException>(error.InnerException);
            }
        }

        [Fact]
        public void ALaterRequestForTheSameIdFromAnotherConnectionIsToldWhenTheFileComes()
        {
            var program = new ScanProgram(_launcher.Client);
            using (var first = new HubConnection(LauncherFixture.AppDomainAddress))
            using (var second = new HubConnection(LauncherFixture.AppDomainAddress))
            {
                var firstHub = first.CreateHubProxy("cerecHub");
                var secondHub = second.CreateHubProxy("cerecHub");
                var available = new TaskCompletionSource<string>();
                // Only the second connection listens, so the notification must reach the later
                // requester even though the first asked for the same id.
                secondHub.On<string>("DxdFileAvailable", s => available.TrySetResult(s));
                first.Start().Wait();
                second.Start().Wait();

                firstHub.Invoke("RequestScan", program.Patient("4810")).Wait();
                secondHub.Invoke("RequestScan", program.Patient("4810")).Wait();
                File.WriteAllText(Path.Combine(program.Transfer, "4810.dixd"), "scan");
                Assert.True(available.Task.Wait(10000));
                Assert.Equal(Path.Combine(program.Transfer, "4810.dixd"), available.Task.Result);
            }
        }
    }
}
