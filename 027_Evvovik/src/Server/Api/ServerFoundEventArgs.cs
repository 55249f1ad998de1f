/*
 * Carries the address and optional port of a server found by discovery to subscribers of
 * ServiceRegister's server-found event.
 */
using System;

namespace Evvovik.Server.Api
{
    public class ServerFoundEventArgs : EventArgs
    {
        public ServerFoundEventArgs(string serverIp, int? serverPort)
        {
            ServerIp = serverIp;
            ServerPort = serverPort;
        }

        public string ServerIp { get; private set; }

        public int? ServerPort { get; private set; }
    }
}
