/*
 * An exception type that adds no members of its own and offers only the three standard
 * constructors: none, a message, or a message with an inner exception.
 */
using System;
using LocksmithCore;

namespace TaskManager
{
    public class DirectSSLListenerTaskException : Exception
    {
        public DirectSSLListenerTaskException()
        {
        }

        public DirectSSLListenerTaskException(string message) : base(message)
        {
        }

        public DirectSSLListenerTaskException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
