/*
 * Carries a user name and crypted password with the inherited session id, the same three values
 * CryptedUserLoginAsync takes.
 */
namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels.ParameterDefinitions
{
    public class AuthenticationParameters : BaseParameters
    {
        public string Username { get; set; }
        public string CryptedPassword { get; set; }
    }
}
