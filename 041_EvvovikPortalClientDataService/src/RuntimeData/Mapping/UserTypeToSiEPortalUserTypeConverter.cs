/*
 * An AutoMapper type converter from the domain UserType to the portal user type, the inverse of
 * the converter above. Dentist becomes Customer and Lab becomes CustomerGroup.
 */
using AutoMapper;
using Evvovik.PortalClient.Domain.Model.Enum;
using SiCommonPortalInterface;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    class UserTypeToSiEPortalUserTypeConverter : ITypeConverter<UserType, SiEPortalUserType>
    {
        public SiEPortalUserType Convert(UserType source, SiEPortalUserType destination, ResolutionContext context)
        {
            // The portal's none value is returned for every UserType the switch does not list,
            // including UserType.None.
            SiEPortalUserType Transformation = SiEPortalUserType.none;
            object sourceValue = source;

            if (sourceValue == null)
                return Transformation;

            if (sourceValue is UserType)
            {
                switch ((UserType)sourceValue)
                {
                    case UserType.Dentist:
                        Transformation = SiEPortalUserType.Customer;
                        break;
                    case UserType.Lab:
                        Transformation = SiEPortalUserType.CustomerGroup;
                        break;
                }
            }
            return Transformation;
        }
    }
}
