using System;

namespace TaskManager
{
    ///  <summary>
    /// The exception that is thrown when failure in DirectSSLListenerTaskManger class
    /// </summary>
    public class DirectSSLListenerTaskManagerException : Exception
    {
        ///  <summary>
        /// Initializes a new instance of the DirectSSLListenerTaskManagerException class with default properties
        /// </summary>
        public DirectSSLListenerTaskManagerException()
        {

        }

        ///  <summary>
        /// Initializes a new instance of the DirectSSLListenerTaskManagerException class with the supplied error message
        /// </summary>
        public DirectSSLListenerTaskManagerException(string message)
            : base(message)
        {
        }

        ///  <summary>
        /// Initializes a new instance of the DirectSSLListenerTaskManagerException class with the supplied error message and inner exception
        /// </summary>
        public DirectSSLListenerTaskManagerException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
