using System;
using System.Security.Cryptography;
using System.Text;
using Common;

namespace DataObjects
{
    /// <summary>
    /// The pass phrase and salt the service encrypts stored secrets with. Both are kept
    /// encrypted with DPAPI (machine scope) under StaticEntropy; Entropy is the keys' own random
    /// entropy, null in a configuration from before it was kept.
    /// </summary>
    [DBTable("DataKeysTable")]
    public class DataKeys : BaseDataObjects
    {
        /// <summary>
        /// The DPAPI entropy the stored pass phrase and salt are encrypted under.
        /// </summary>
        public static readonly char[] StaticEntropy = "L0cksm1th-DataKeys-Entropy".ToCharArray();

        /// <summary>
        /// The fixed pass phrase and salt that access tokens are encrypted with.
        /// </summary>
        public static readonly string StaticPassPhrase = "L0cksm1th-AccessToken-PassPhrase";

        public static readonly string StaticSaltValue = "L0cksm1th-AccessToken-Salt";

        public DataKeys()
        {
            this.PassPhraseEncrypted = string.Empty;
            this.SaltValueEncrypted = string.Empty;
        }

        [DBColumn("Entropy")]
        public byte[] Entropy { get; set; }

        [DBColumn("PassPhrase")]
        public string PassPhraseEncrypted { get; private set; }

        [DBColumn("SaltValue")]
        public string SaltValueEncrypted { get; private set; }

        public string PassPhrase
        {
            get { return DataProtection.DecryptUsingDPAPI(this.PassPhraseEncrypted, StaticEntropy, "DataKeys - PassPhrase", true); }
            set { this.PassPhraseEncrypted = Protect(value); }
        }

        public string SaltValue
        {
            get { return DataProtection.DecryptUsingDPAPI(this.SaltValueEncrypted, StaticEntropy, "DataKeys - SaltValue", true); }
            set { this.SaltValueEncrypted = Protect(value); }
        }

        private static string Protect(string value)
        {
            byte[] cipher = ProtectedData.Protect(Encoding.UTF8.GetBytes(value ?? string.Empty), Encoding.UTF8.GetBytes(StaticEntropy), DataProtectionScope.LocalMachine);
            return Convert.ToBase64String(cipher);
        }
    }
}
