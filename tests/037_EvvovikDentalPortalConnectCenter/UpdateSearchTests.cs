/*
 * Runs the update manager against the local server fixture. One test covers a search that logs in,
 * keeps only newer versions and is not repeated on the same day; the other maps the server's
 * download-URL replies to result codes.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Evvovik.DentalPortal.ConnectCenter.InterfacesClient;
using Xunit;

namespace Evvovik.Tests.ConnectCenter
{
    public class UpdateSearchTests
    {
        [Fact]
        public void SearchLogsTheWorkstationInAndListsNewerUpdatesOncePerDay()
        {
            using (var env = new ConnectCenterEnvironment())
            {
                var newer = env.AddZipUpdate("cc_1.1.zip", 1, 1);
                env.AddZipUpdate("cc_0.9.zip", 0, 9);

                // The trailing dot of the installed version is dropped before the call.
                var found = env.UpdateManager.GetUpdates(ConnectCenterEnvironment.Product("1.0.0.0.")).ToList();

                var update = Assert.Single(found);
                Assert.Equal(newer.Uid, update.Update.Uid);
                // The version is built from major and minor, with two zero parts appended.
                Assert.Equal("1.1.0.0", update.Update.SoftwareProduct.Version);
                Assert.Equal(newer.ChecksumSha1, update.Update.ChecksumSha1);
                Assert.NotEqual(Guid.Empty, update.SessionId);
                // The server records exactly one login and one search.
                Assert.Equal("EvvovikConnectCenterPlugin", Assert.Single(env.Server.Logins).ApplicationName);
                Assert.Equal("1.0.0.0", Assert.Single(env.Server.Searches).Version);

                // Searched today: a second search does not ask the service.
                Assert.Empty(env.UpdateManager.GetUpdates(ConnectCenterEnvironment.Product("1.0.0.0.")));
                // The count is still one, because the second search never reached the server.
                Assert.Single(env.Server.Searches);
            }
        }

        [Fact]
        public void DownloadUrlResultsMapToTheCodesTheViewModelReads()
        {
            using (var env = new ConnectCenterEnvironment())
            {
                var found = env.Search(env.AddZipUpdate("cc_1.1.zip", 1, 1).FileName);

                var ok = env.DataManager.GetDownloadUrl(found.Update.Uid, found.SessionId);
                Assert.Equal(GetDownloadUrlResult.GetDownloadUrlResultCode.Ok, ok.ResultCode);
                // Both names must equal the same result, so they share one value. The same holds
                // for each pair below.
                Assert.Equal(GetDownloadUrlResult.GetDownloadUrlResultCode.NewUri, ok.ResultCode);
                // The URL points into the server's files path and ends with the zip's name.
                Assert.EndsWith("/files/cc_1.1.zip", ok.DownloadUri);

                // 410 Gone for an update the service no longer has.
                var gone = env.DataManager.GetDownloadUrl(Guid.NewGuid(), found.SessionId);
                Assert.Equal(GetDownloadUrlResult.GetDownloadUrlResultCode.UpdateNotFound, gone.ResultCode);
                Assert.Equal(GetDownloadUrlResult.GetDownloadUrlResultCode.UpdateNotAvailableAnymore, gone.ResultCode);

                // 400 for a session the service does not know.
                var bad = env.DataManager.GetDownloadUrl(found.Update.Uid, Guid.NewGuid());
                Assert.Equal(GetDownloadUrlResult.GetDownloadUrlResultCode.Error, bad.ResultCode);
                Assert.Equal(GetDownloadUrlResult.GetDownloadUrlResultCode.FailedPermanent, bad.ResultCode);
            }
        }
    }
}
