using System.Security.Cryptography;

namespace Common
{
    /// <summary>
    /// Random secrets for the data keys: pass phrase, salt and DPAPI entropy.
    /// </summary>
    public static class RandomPassword
    {
        private const string Characters = "ABCDEFGHJKLMNPQRSTUVWXYZabcdefghijkmnopqrstuvwxyz23456789!#$%&*+-=?@_";
        private const int PasswordLength = 32;
        private const int EntropyLength = 16;

        /// <summary>A random password of printable characters.</summary>
        public static string Generate()
        {
            byte[] random = new byte[PasswordLength];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(random);
            }

            char[] password = new char[PasswordLength];
            for (int i = 0; i < PasswordLength; i++)
            {
                password[i] = Characters[random[i] % Characters.Length];
            }

            return new string(password);
        }

        /// <summary>Random bytes to use as DPAPI entropy.</summary>
        public static byte[] GenerateEntropy()
        {
            byte[] entropy = new byte[EntropyLength];
            using (RandomNumberGenerator rng = RandomNumberGenerator.Create())
            {
                rng.GetBytes(entropy);
            }

            return entropy;
        }
    }
}
