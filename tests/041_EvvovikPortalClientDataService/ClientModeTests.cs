using Evvovik.PortalClient.DataService.Helper;
using SiCommonPortalInterface;
using Xunit;

namespace Evvovik.Tests.PortalClientDataService
{
    /// <summary>
    /// The mode the host (022) starts the hub in, converted as the hub's Initialize converts it before
    /// it picks a states manager. 043's StatesManagerFactory itself does not load under Mono (its
    /// RuntimeData parameter has a WPF Panel field), so this stops at the type the factory switches on.
    /// </summary>
    public class ClientModeTests
    {
        [Fact]
        public void TheHostsChatModeBecomesTheTypeOfTheFactorysChatCase()
        {
            var type = EnumConverter.ConvertModusToType(LanreLixPortalControlData.SiEPortalClientModus.Chat, "Lab");

            Assert.Equal(SiEPortalClientType.chat, type);
        }
    }
}
