/*
 * Login result: the status, the logged-in UserComplete, the session Guid, the user's role, a list
 * of workflow names and a Hash holding activation data and its creating user.
 */
using System;
using System.Collections.Generic;
using Evvovik.DentalPortal.Server.Interface;
using Evvovik.DentalPortal.Server.WebService.Core.Converters;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.WebService.SoapService.RestModels
{
    public class UserLoginResult : IResult
    {
        public UserLoginResultCode Status { get; set; }

        public UserComplete User { get; set; }

        public Guid SessionId { get; set; }

        public UserRole UserRole { get; set; }
        public List<string> UserWorkflows { get; set; }
        /// <summary>
        /// The Hash carries HashValue, ActivationUrl, a language code and the creating User, so it
        /// is a nested object rather than a plain string.
        /// </summary>
        public Hash Hash { get; set; }

        public bool OperationSuccessful { get; set; }
    }
}
