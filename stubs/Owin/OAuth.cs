// Stand-in for Microsoft.Owin.Security.OAuth (not served here): the token endpoint takes the
// resource-owner password grant through the provider and issues a random bearer token; the bearer
// middleware turns a known, unexpired token back into the request's user.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Owin;
using Microsoft.Owin.Security.OAuth;
using Newtonsoft.Json;

namespace Microsoft.Owin.Security.OAuth
{
    public class OAuthAuthorizationServerOptions
    {
        public PathString TokenEndpointPath { get; set; }
        public TimeSpan AccessTokenExpireTimeSpan { get; set; }
        public OAuthAuthorizationServerProvider Provider { get; set; }
        public bool AllowInsecureHttp { get; set; }
    }

    /// <summary>
    /// Takes no settings here; Katana's bearer options carry the token format, provider and realm
    /// among others.
    /// </summary>
    public class OAuthBearerAuthenticationOptions
    {
    }

    public abstract class OAuthContext
    {
        protected OAuthContext(IOwinContext context)
        {
            OwinContext = context;
        }

        public IOwinContext OwinContext { get; }
        public bool IsValidated { get; private set; }
        public string Error { get; private set; }
        public string ErrorDescription { get; private set; }

        public bool Validated()
        {
            IsValidated = true;
            return true;
        }

        public void SetError(string error, string errorDescription = null)
        {
            IsValidated = false;
            Error = error;
            ErrorDescription = errorDescription;
        }
    }

    public class OAuthValidateClientAuthenticationContext : OAuthContext
    {
        public OAuthValidateClientAuthenticationContext(IOwinContext context, string clientId) : base(context)
        {
            ClientId = clientId;
        }

        public string ClientId { get; }
    }

    public class OAuthGrantResourceOwnerCredentialsContext : OAuthContext
    {
        public OAuthGrantResourceOwnerCredentialsContext(IOwinContext context, string userName, string password) : base(context)
        {
            UserName = userName;
            Password = password;
        }

        public string UserName { get; }
        public string Password { get; }
        public ClaimsIdentity Identity { get; private set; }

        public bool Validated(ClaimsIdentity identity)
        {
            Identity = identity;
            return Validated();
        }
    }

    public class OAuthAuthorizationServerProvider
    {
        public virtual Task ValidateClientAuthentication(OAuthValidateClientAuthenticationContext context)
        {
            return Task.FromResult(0);
        }

        public virtual Task GrantResourceOwnerCredentials(OAuthGrantResourceOwnerCredentialsContext context)
        {
            return Task.FromResult(0);
        }
    }

    internal static class TokenStore
    {
        /// <summary>
        /// Tokens live only in this process's memory and are never removed, even after expiry;
        /// Katana instead writes the protected ticket into the token itself and keeps no store.
        /// </summary>
        public static readonly ConcurrentDictionary<string, Tuple<ClaimsIdentity, DateTime>> Tokens = new ConcurrentDictionary<string, Tuple<ClaimsIdentity, DateTime>>();

        public static string Issue(ClaimsIdentity identity, TimeSpan lifetime)
        {
            var bytes = new byte[32];
            using (var random = RandomNumberGenerator.Create())
            {
                random.GetBytes(bytes);
            }
            var token = Convert.ToBase64String(bytes).TrimEnd('=').Replace('+', '-').Replace('/', '_');
            Tokens[token] = Tuple.Create(identity, DateTime.UtcNow + lifetime);
            return token;
        }
    }
}

namespace Owin
{
    public static class OAuthExtensions
    {
        public static IAppBuilder UseOAuthAuthorizationServer(this IAppBuilder app, OAuthAuthorizationServerOptions options)
        {
            return app.Use(async (context, next) =>
            {
                if (context.Request.HttpMethod != "POST" || !string.Equals(context.Path, options.TokenEndpointPath.Value, StringComparison.OrdinalIgnoreCase)
                    || (!options.AllowInsecureHttp && !context.Request.IsSecureConnection))
                {
                    await next();
                    return;
                }
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = await reader.ReadToEndAsync();
                }
                var form = new System.Net.Http.Formatting.FormDataCollection(body);
                // client_id comes from the form only; Katana's context leaves it to the provider,
                // which can also read Basic credentials from the Authorization header.
                var client = new OAuthValidateClientAuthenticationContext(context, form["client_id"]);
                await options.Provider.ValidateClientAuthentication(client);
                if (!client.IsValidated)
                {
                    await WriteJson(context, 400, new { error = client.Error ?? "invalid_client", error_description = client.ErrorDescription });
                    return;
                }
                // Only the password grant is taken; Katana also handles client_credentials,
                // refresh_token and authorization_code grants through the provider.
                if (form["grant_type"] != "password")
                {
                    await WriteJson(context, 400, new { error = "unsupported_grant_type" });
                    return;
                }
                var grant = new OAuthGrantResourceOwnerCredentialsContext(context, form["username"], form["password"]);
                await options.Provider.GrantResourceOwnerCredentials(grant);
                if (!grant.IsValidated || grant.Identity == null)
                {
                    await WriteJson(context, 400, new { error = grant.Error ?? "invalid_grant", error_description = grant.ErrorDescription });
                    return;
                }
                var token = TokenStore.Issue(grant.Identity, options.AccessTokenExpireTimeSpan);
                await WriteJson(context, 200, new { access_token = token, token_type = "bearer", expires_in = (long)options.AccessTokenExpireTimeSpan.TotalSeconds });
            });
        }

        public static IAppBuilder UseOAuthBearerAuthentication(this IAppBuilder app, OAuthBearerAuthenticationOptions options)
        {
            return app.Use((context, next) =>
            {
                var header = context.Request.Headers["Authorization"];
                Tuple<ClaimsIdentity, DateTime> entry;
                if (header != null && header.StartsWith("Bearer ", StringComparison.OrdinalIgnoreCase)
                    && TokenStore.Tokens.TryGetValue(header.Substring(7).Trim(), out entry) && entry.Item2 > DateTime.UtcNow)
                {
                    context.User = new ClaimsPrincipal(entry.Item1);
                }
                return next();
            });
        }

        private static Task WriteJson(IOwinContext context, int status, object value)
        {
            var body = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(value));
            context.Response.StatusCode = status;
            context.Response.ContentType = "application/json;charset=UTF-8";
            context.Response.ContentLength64 = body.Length;
            return context.Response.OutputStream.WriteAsync(body, 0, body.Length);
        }
    }
}
