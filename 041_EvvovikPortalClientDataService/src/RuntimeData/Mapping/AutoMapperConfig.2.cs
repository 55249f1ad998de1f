/*
 * Builds one AutoMapper IMapper from NovaProfile and SoapServiceInterfaceProfile; when a debugger
 * is attached it also validates that every destination member is mapped, throwing at startup
 * instead of at first use.
 */
using AutoMapper;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    public static class AutoMapperConfig
    {
        public static IMapper ConfigureAutoMapper()
        {
            var profileConfiguration = new MapperConfiguration(cfg =>
                {
                    cfg.AddProfile<NovaProfile>();
                    cfg.AddProfile<SoapServiceInterfaceProfile>();
                 }
            );

            var mapper = profileConfiguration.CreateMapper();
            
            if(System.Diagnostics.Debugger.IsAttached)
            {
                mapper.ConfigurationProvider.AssertConfigurationIsValid();
            }
            
            return mapper;
        }
    }
}
