/*
 * Two exception types, both deriving from ArgumentException, whose message text defaults to empty
 * when no argument is given.
 */
using System;

namespace Evvovik.PortalClient.Domain.Exceptions
{
    public class RepositoryException : ArgumentException
    {
        public RepositoryException(string infoText = "") : base(infoText)
        {
        }
    }

    public class SessionException : ArgumentException
    {
        public SessionException(string infoText = "") : base(infoText)
        {
        }
    }
}
