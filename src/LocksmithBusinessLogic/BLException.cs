/*
 * Defines the business-logic layer's exception type. Its constructors pass any message and inner
 * exception on to System.Exception.
 */
using System;

using Common;

namespace LocksmithBusinessLogic
{

    #region Exceptions

    public class BLException : System.Exception
    {
        public BLException (string componentName)
        {
        }
        public BLException (string componentName, string message) : base(message)
        {
        }
        public BLException (string componentName, string message, System.Exception innerException) : base(message, innerException)
        {
        }
    }
    #endregion		
}
