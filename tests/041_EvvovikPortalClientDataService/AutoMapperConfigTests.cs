/*
 * Checks that the mappings AutoMapperWrapper configures pass AutoMapper's own validation. Also
 * checks that an empty portal order maps to an Order with no patient in the NotInCart state.
 */
using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
using Evvovik.PortalClient.Domain.Model;
using Evvovik.PortalClient.Domain.Model.Enum;
using SiCommonPortalInterface.PortalOrder;
using Xunit;

namespace Evvovik.Tests.PortalClientDataService
{
    public class AutoMapperConfigTests
    {
        [Fact]
        public void TheProfilesTheClientLoadsFormAValidConfiguration()
        {
            var wrapper = new AutoMapperWrapper();

            Assert.True(wrapper.Configure());
            AutoMapperWrapper.Mapper.ConfigurationProvider.AssertConfigurationIsValid();
        }

        [Fact]
        public void AHostOrderWithoutPatientInfoIsMapped()
        {
            new AutoMapperWrapper().Configure();

            // Mapper is static, so it uses the configuration the Configure call just above built.
            var order = AutoMapperWrapper.Mapper.Map<LanreLixPortalOrder, Order>(new LanreLixPortalOrder());

            Assert.Null(order.Patient);
            Assert.Equal(OrderState.NotInCart, order.State);
        }
    }
}
