using Evvovik.Framework.Plugin;
using Evvovik.Plugin.ConnectCenterUpdate;
using Xunit;

namespace Evvovik.Tests.ConnectCenterUpdate
{
    public class UpdatePluginTests
    {
        [Fact]
        public void StartSendsInTheBackgroundAndSucceedsWithoutAListener()
        {
            var plugin = new Update();
            var ctx = new PluginContextDto { AssemblyName = "Evvovik Launcher", Version = "1.0.0.0" };

            Assert.True(plugin.Init(ctx));
            Assert.True(plugin.Start(ctx));
            Assert.True(plugin.Stop(ctx));
        }
    }
}
