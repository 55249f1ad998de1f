/*
 * Result pairing a session Guid with a password string.
 */
using System;

namespace Evvovik.DentalPortal.ConnectCenter.InterfacesClientServer
{
    public class WorkstationLoginResult : AbstractWsResult
    {
        public Guid SessionId { get; set; }
        public string Password { get; set; }
    }
}
