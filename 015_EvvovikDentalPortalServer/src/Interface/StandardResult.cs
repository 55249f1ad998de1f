/*
 * Simplest IResult carrier: a success flag, a session id and a boolean Status, with no
 * serialization attributes on any member.
 */
using System;
using Evvovik.ConnectPortal.Services.PortalServerCommandPattern.Interfaces;

namespace Evvovik.DentalPortal.Server.Interface
{
    public class StandardResult : IResult
    {
        public bool OperationSuccessful { get; set; }

        public Guid SessionId { get; set; }

        public bool Status { get; set; }
    }
}
