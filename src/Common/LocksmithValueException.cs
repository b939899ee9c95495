using System;

namespace Common
{
    /// <summary>
    /// A value cannot be converted to the type requested.
    /// </summary>
    public class LocksmithValueException : Exception
    {
        public LocksmithValueException(string message)
            : base(message)
        {
        }
    }
}
