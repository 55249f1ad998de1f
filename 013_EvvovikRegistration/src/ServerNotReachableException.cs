/*
 * Exception carrying the Uri of a server that could not be reached, with the underlying failure
 * kept as the inner exception.
 */
using System;

namespace Evvovik.Registration
{
    public class ServerNotReachableException : Exception
    {
        public Uri Uri { get; }

        public ServerNotReachableException(Uri uri, Exception innerException) : base("Server not reachable", innerException)
        {
            Uri = uri;
        }
    }
}
