// Stand-in for HP.Imaging.Wjp.Core.Framework.Utility.Guard, the argument-check helper of an
// outside framework library that is not part of this code. Same two checks as the Unity one.
using System;

namespace HP.Imaging.Wjp.Core.Framework.Utility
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
