using AutoMapper;
using Evvovik.PortalClient.Domain.Model.Enum;
using SiCommonPortalInterface;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    /// <summary>
    /// Domain kind to server kind: Dentist becomes Customer and Lab becomes CustomerGroup. None,
    /// any other value or a null source gives SiEPortalUserType.none. A round trip keeps only these
    /// two kinds.
    /// </summary>
    class UserTypeToSiEPortalUserTypeConverter : ITypeConverter<UserType, SiEPortalUserType>
    {
        public SiEPortalUserType Convert(ResolutionContext context)
        {
            SiEPortalUserType Transformation = SiEPortalUserType.none;

            if (context.IsSourceValueNull)
                return Transformation;

            // This check guards the cast below; a source of any other type also yields none.
            if (context.SourceType == typeof(UserType))
            {
                switch ((UserType)context.SourceValue)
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
