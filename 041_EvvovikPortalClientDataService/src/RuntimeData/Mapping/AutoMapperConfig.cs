using AutoMapper;
using System.Diagnostics;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    /// <summary>
    /// The auto mapper configuration.
    /// </summary>
    public static class AutoMapperConfig
    {
        /// <summary>
        /// Configures the auto mapper.
        /// </summary>
        /// <returns>Returns the mapper.</returns>
        public static IMapper ConfigureAutoMapper()
        {
            IMapper mapper = new MapperConfiguration(cfg =>
            {
                // Both profiles declare some enum pairs twice, identically; the later declaration applies.
                cfg.Advanced.AllowAdditiveTypeMapCreation = true;
                cfg.AddProfile<NovaProfile>();
                cfg.AddProfile<SoapServiceInterfaceProfile>();
            }).CreateMapper();

            // Configuration is validated only with a debugger attached; in normal runs, unmapped
            // members are not checked at startup.
            if (Debugger.IsAttached)
            {
                mapper.ConfigurationProvider.AssertConfigurationIsValid();
            }

            return mapper;
        }
    }
}
