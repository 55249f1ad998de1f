using Evvovik.PortalClient.DataService.RuntimeData.Mapping;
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
    }
}
