using Evvovik.PortalClient.Domain.Model.Enum;

namespace Evvovik.PortalClient.Domain.Model
{
    /// <summary>
    /// A login the host hands the client (041's NovaProfile maps SiCommonPortalInterface's
    /// LanreLixPortalUserLoginData to it) or that the states managers pass on to the login:
    /// user name, password hash, the role asked for, whether to remember the password, and the
    /// outcome. No file held it; written from its users (039, 041, 043).
    /// </summary>
    public class LoginData
    {
        public string Username { get; set; }

        public string PasswordHash { get; set; }

        public bool RememberPassword { get; set; }

        public UserRole UserRole { get; set; }

        public bool Success { get; set; }

        public string ErrorMessage { get; set; }
    }
}
