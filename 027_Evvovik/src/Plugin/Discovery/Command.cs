namespace Evvovik.Plugin.Discovery
{
    /// <summary>
    /// Wire values of the Command field. Both ends compare these strings, so a changed value no
    /// longer matches peers using the old one.
    /// </summary>
    internal class Command
    {
        /// <summary>
        ///     Used by multicast server for all messages
        /// </summary>
        public const string Acknowledge = "ACK";

        /// <summary>
        ///     Used by multicast server for messages send by other servers (after gateway routing)
        /// </summary>
        public const string AcknowledgeAnotherServer = "ACKSRV";

        /// <summary>
        ///     Used by clients during discovery process
        /// </summary>
        public const string DiscoverServer = "DISCSRV";

        /// <summary>
        ///     Used by multicast server during discovery process
        /// </summary>
        public const string DiscoverAnotherServer = "DISCASRV";

        /// <summary>
        ///     Used by server plugins to indicate server is up
        /// </summary>
        public const string ServerUp = "SRVUP";

        /// <summary>
        ///     Used by server plugins to indicate server is gone
        /// </summary>
        public const string ServerShutdown = "SRVSD";

        /// <summary>
        ///     Used by clients to indicate client is gone
        /// </summary>
        public const string ClientDown = "CLTSD";

        /// <summary>
        /// Clients answer it with Acknowledge (see ClientRule.AckServer).
        /// </summary>
        public const string Ping = "PING";

        /// <summary>
        /// ClientRule does not handle it.
        /// </summary>
        public const string Pong = "PONG";
    }
}
