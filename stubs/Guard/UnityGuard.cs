// Stand-in for Microsoft.Practices.Unity.Utility.Guard, the argument-check helper of the old
// Unity application block (Microsoft.Practices.Unity.dll). The served Unity package (5.11.10)
// no longer ships that namespace, so the two checks the code calls are written here.
using System;

namespace Microsoft.Practices.Unity.Utility
{
    /// <summary>
    /// Argument checks: a null argument throws ArgumentNullException, an empty string
    /// ArgumentException, both naming the argument.
    /// </summary>
    public static class Guard
    {
        public static void ArgumentNotNull(object argumentValue, string argumentName)
        {
            if (argumentValue == null)
            {
                throw new ArgumentNullException(argumentName);
            }
        }

        public static void ArgumentNotNullOrEmpty(string argumentValue, string argumentName)
        {
            if (argumentValue == null)
            {
                throw new ArgumentNullException(argumentName);
            }

            if (argumentValue.Length == 0)
            {
                throw new ArgumentException("The provided string argument must not be empty.", argumentName);
            }
        }
    }
}
