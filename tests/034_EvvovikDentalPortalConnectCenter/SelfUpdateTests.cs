using System.Diagnostics;
using Evvovik.DentalPortal.ConnectCenter.GuiPrototype.ViewModel;
using Xunit;

namespace Evvovik.Tests.ConnectCenter
{
    public class SelfUpdateTests
    {
        [Fact]
        public void TheServiceFindsANewerVersionOfTheProgramForItsOwnProductVersion()
        {
            // UpdatesViewModel's constructor needs WPF, which Mono does not hold: the search is made
            // with the version that SearchSelfUpdates sends, the program's own product version.
            var own = FileVersionInfo.GetVersionInfo(typeof(UpdatesViewModel).Assembly.Location).ProductVersion;
            using (var env = new ConnectCenterEnvironment())
            {
                var newer = env.AddZipUpdate("cc_99.0.zip", 99, 0);
                Assert.Equal(newer.Uid, Assert.Single(env.UpdateManager.GetUpdates(ConnectCenterEnvironment.Product(own))).Update.Uid);
            }
        }
    }
}
