using AutoMapper;
using Evvovik.PortalClient.Domain.Model.Enum;
using SiCommonPortalInterface;

namespace Evvovik.PortalClient.DataService.RuntimeData.Mapping
{
    /// <summary>
    /// Server user kind to domain kind: Customer becomes Dentist and CustomerGroup becomes Lab. Any
    /// other value, or a null source, gives UserType.None.
    /// </summary>
    class SiEPortalUserTypeToUserTypeTypeConverter : ITypeConverter<SiEPortalUserType, UserType>
    {
        public UserType Convert(ResolutionContext context)
        {
            UserType Transformation = UserType.None;

            if (context.IsSourceValueNull)
                return Transformation;

            // This check guards the cast below; a source of any other type also yields None.
            if (context.SourceType == typeof(SiEPortalUserType))
            {
                switch ((SiEPortalUserType)context.SourceValue)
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
