/*
 * An AutoMapper type converter from the portal user type to the domain UserType. Customer becomes
 * Dentist and CustomerGroup becomes Lab.
 */
using AutoMapper;
using Evvovik.PortalClient.Domain.Model.Enum;
using SiCommonPortalInterface;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    class SiEPortalUserTypeToUserTypeTypeConverter : ITypeConverter<SiEPortalUserType, UserType>
    {
        public UserType Convert(SiEPortalUserType source, UserType destination, ResolutionContext context)
        {
            // None is the result for any source value the switch does not list, so unknown portal
            // types map to UserType.None rather than throwing.
            UserType Transformation = UserType.None;
            object sourceValue = source;

            if (sourceValue == null)
                return Transformation;

            if (sourceValue is SiEPortalUserType)
            {
                switch ((SiEPortalUserType)sourceValue)
                {
                    case SiEPortalUserType.Customer:
                        Transformation = UserType.Dentist;
                        break;
                    case SiEPortalUserType.CustomerGroup:
                        Transformation = UserType.Lab;
                        break;
                }
            }
            return Transformation;
        }
    }
}
