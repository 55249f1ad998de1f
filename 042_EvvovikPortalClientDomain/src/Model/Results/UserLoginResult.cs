using System;
using System.Collections.Generic;
using Evvovik.PortalClient.Domain.Model.Enum;
using Evvovik.PortalClient.Domain.Model;

namespace Evvovik.PortalClient.Domain.Model.Results
{
    /// <summary>
    /// The client's form of the server's wsUserLoginResult (015), which 041's profiles map to it; no file held it.
    /// </summary>
    public class UserLoginResult
    {
        public UserLoginResultCode Status { get; set; }
        public User User { get; set; }
        public Guid SessionId { get; set; }
        public UserRole UserType { get; set; }
        public List<string> UserWorkflows { get; set; }
        public Hash Hash { get; set; }
        public bool OperationSuccessful { get; set; }
    }
}
