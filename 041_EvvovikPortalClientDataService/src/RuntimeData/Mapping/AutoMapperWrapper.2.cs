/*
 * Keeps the process-wide mapper in a static field; Configure must run before the converters, which
 * read AutoMapperWrapper.Mapper.
 */
using AutoMapper;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    public class AutoMapperWrapper
    {
        public static IMapper Mapper;

        public virtual bool Configure()
        {
            Mapper = AutoMapperConfig.ConfigureAutoMapper();
            return true;
        }
    }
}
