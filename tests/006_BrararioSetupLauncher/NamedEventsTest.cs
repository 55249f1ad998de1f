using System;
using System.Threading;
using System.Threading.Tasks;
using Brarario.Setup.Launcher;
using Xunit;

namespace Evvovik.Tests.SetupLauncher
{
    // SetupLauncher derives from the WPF Application, which Mono does not hold, so only the
    // launcher's wait for the bundle's visibility event runs here.
    public class NamedEventsTest
    {
        [Fact]
        public async Task WaitForBundleEvent_OpensItOnceTheBundleCreatesIt_NullAfterTimeout()
        {
            string name = "SiBootstrapperVisibility_" + Guid.NewGuid().ToString("N");

            Assert.Null(NamedEvents.OpenOrWait(name, 100));

            // the bundle creates the event a little later and signals it when its UI is visible
            Task<EventWaitHandle> bundle = Task.Run(() =>
            {
                Thread.Sleep(200);
                return new EventWaitHandle(false, EventResetMode.ManualReset, name);
            });
            using (EventWaitHandle ewh = NamedEvents.OpenOrWait(name, 5000))
            using (EventWaitHandle bundleEvent = await bundle)
            {
                Assert.NotNull(ewh);
                bundleEvent.Set();
                Assert.True(ewh.WaitOne(1000));
            }
        }
    }
}
