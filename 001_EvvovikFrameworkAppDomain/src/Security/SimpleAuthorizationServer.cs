// Plain stand-in for the sign-in service (not rebuilt): any client and any user name get a
// bearer token for that name; an empty user name is refused.
using System.Security.Claims;
using System.Threading.Tasks;
using Microsoft.Owin.Security.OAuth;

namespace Evvovik.Framework.Security
{
    public class SimpleAuthorizationServer : OAuthAuthorizationServerProvider
    {
        public override Task ValidateClientAuthentication(OAuthValidateClientAuthenticationContext context)
        {
            context.Validated();
            return Task.FromResult(0);
        }

        public override Task GrantResourceOwnerCredentials(OAuthGrantResourceOwnerCredentialsContext context)
        {
            if (string.IsNullOrEmpty(context.UserName))
            {
                context.SetError("invalid_grant", "The user name is empty.");
                return Task.FromResult(0);
            }
            var identity = new ClaimsIdentity("Bearer");
            identity.AddClaim(new Claim(ClaimTypes.Name, context.UserName));
            context.Validated(identity);
            return Task.FromResult(0);
        }
    }
}
