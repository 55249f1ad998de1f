using AutoMapper;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    /// <summary>
    /// The mapper configuration class.
    /// </summary>
    public class AutoMapperWrapper
    {
        /// <summary>
        /// The mapper.
        /// </summary>
        public static IMapper Mapper;

        /// <summary>
        /// Configures the mapper for the current instance.
        /// </summary>
        /// <returns>Returns a success.</returns>
        public virtual bool Configure()
        {
            // Replaces the static mapper that the converters call. It must run before any order is
            // converted.
            Mapper = AutoMapperConfig.ConfigureAutoMapper();
            return true;
        }
    }
}
