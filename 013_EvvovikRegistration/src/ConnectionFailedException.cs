/*
 * Exception for a failed connection that keeps the target Uri next to the underlying cause.
 */
using System;

namespace Evvovik.Registration
{
    public class ConnectionFailedException : Exception
    {
        public Uri Uri { get; }

        public ConnectionFailedException(Uri uri, Exception innerException)
            : base("Connection failed", innerException)
        {
            Uri = uri;
        }
    }
}
