/*
 * Extends the paging and filter parameters with a UserRole value.
 */
namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.ParameterDefinitions
{
    public class GetListForRoleParameters : GetListParameters
    {
        public UserRole UserRole { get; set; }
    }
}
