/*
 * Keeps no state between calls: each public method derives its AES and HMAC keys afresh from the
 * pass phrase and salt, so a value can be read back only with the same pair. Encrypt and Decrypt
 * work on strings, while EncryptXml and DecryptXml work on one element of a document. The check
 * value that EncryptXml stores lets DecryptXml tell a wrong pass phrase apart from broken data.
 * DecryptUsingDPAPI uses no pass phrase and only decrypts.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.Xml;
using System.Text;
using System.Xml;

namespace Common
{
    /// <summary>
    /// The service's encryption with a pass phrase and salt: AES-256 (CBC) with keys derived by
    /// PBKDF2 (Rfc2898DeriveBytes, SHA-1, 10000 rounds) from the pass phrase and the SHA-256 of
    /// the salt text. Strings carry an HMAC-SHA256 so a wrong key is detected; encrypted XML
    /// elements are W3C XML Encryption EncryptedData elements with a pass-phrase check value.
    /// Also DPAPI decryption of stored secrets.
    /// </summary>
    public static class DataProtection
    {
        /// <summary>
        /// Changing the round count changes both derived keys, so values stored before can no
        /// longer be read: Decrypt returns an empty string and DecryptXml reports
        /// PassPhraseMismatch.
        /// </summary>
        private const int Iterations = 10000;
        private const int KeySize = 32;
        /// <summary>
        /// The AES block size, used as the IV length and as the unit that the cipher length must be
        /// a multiple of.
        /// </summary>
        private const int IvSize = 16;
        private const int MacSize = 32;
        private const string PassPhraseCheckId = "PassPhraseCheck";
        /// <summary>
        /// The check value is the HMAC of this fixed label, so it is the same for every element
        /// encrypted with one pass phrase and salt. Changing the label makes every stored check
        /// mismatch.
        /// </summary>
        private static readonly byte[] PassPhraseCheckLabel = Encoding.UTF8.GetBytes("DataProtection pass phrase check");

        public enum DecryptionStatus
        {
            Success,
            Failed,
            PassPhraseMismatch
        }

        /// <summary>
        /// Encrypts the text: base64 of IV, cipher text and HMAC.
        /// </summary>
        public static string Encrypt(string plainText, string passPhrase, string saltValue)
        {
            byte[] encryptionKey;
            byte[] macKey;
            DeriveKeys(passPhrase, saltValue, out encryptionKey, out macKey);

            using (Aes aes = CreateAes(encryptionKey))
            {
                // A fresh random IV on each call makes the same text encrypt differently each
                // time; Decrypt reads the IV back from the first 16 bytes.
                aes.GenerateIV();
                byte[] plain = Encoding.UTF8.GetBytes(plainText);
                byte[] cipher;
                using (ICryptoTransform encryptor = aes.CreateEncryptor())
                {
                    // PKCS7 always adds padding, so the cipher is the next multiple of 16 above
                    // the text length: 5 bytes give 16, 16 bytes give 32, and an empty string
                    // gives 16.
                    cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
                }

                // The layout is IV, then cipher, then MAC: for "hello" that is 16 + 16 + 32 = 64
                // bytes, or 88 base64 characters.
                byte[] result = new byte[IvSize + cipher.Length + MacSize];
                Buffer.BlockCopy(aes.IV, 0, result, 0, IvSize);
                Buffer.BlockCopy(cipher, 0, result, IvSize, cipher.Length);
                // The MAC covers the IV and the cipher but not its own slot, which is still zero
                // at this point, so a changed IV is detected as well.
                byte[] mac = ComputeMac(macKey, result, IvSize + cipher.Length);
                Buffer.BlockCopy(mac, 0, result, IvSize + cipher.Length, MacSize);
                return Convert.ToBase64String(result);
            }
        }

        /// <summary>
        /// Decrypts text made by Encrypt. Returns an empty string when the text is not such a
        /// value or the pass phrase or salt is wrong.
        /// </summary>
        public static string Decrypt(string cipherText, string passPhrase, string saltValue)
        {
            byte[] data;
            try
            {
                data = Convert.FromBase64String(cipherText ?? string.Empty);
            }
            catch (FormatException)
            {
                return string.Empty;
            }

            // Encrypt always yields at least one cipher block, so a valid value has a cipherLength
            // of 16 or more. For example, 64 bytes give 16 and pass, while 40 bytes give -8 and 70
            // bytes give 22, and both are rejected.
            int cipherLength = data.Length - IvSize - MacSize;
            if (cipherLength <= 0 || cipherLength % IvSize != 0)
            {
                return string.Empty;
            }

            byte[] encryptionKey;
            byte[] macKey;
            DeriveKeys(passPhrase, saltValue, out encryptionKey, out macKey);

            // The MAC is checked before decrypting, so a wrong pass phrase or salt, or altered
            // bytes, return an empty string before the decryptor sees them. Callers cannot tell
            // this result from an encrypted empty string.
            byte[] expectedMac = ComputeMac(macKey, data, IvSize + cipherLength);
            byte[] mac = new byte[MacSize];
            Buffer.BlockCopy(data, IvSize + cipherLength, mac, 0, MacSize);
            if (!BytesEqual(expectedMac, mac))
            {
                return string.Empty;
            }

            using (Aes aes = CreateAes(encryptionKey))
            {
                byte[] iv = new byte[IvSize];
                Buffer.BlockCopy(data, 0, iv, 0, IvSize);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(data, IvSize, cipherLength);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }

        /// <summary>
        /// Replaces the first element of the given qualified name (e.g. "policy:Policy") in the
        /// document by an EncryptedData element holding it.
        /// </summary>
        public static void EncryptXml(XmlDocument document, string elementName, string passPhrase, string saltValue)
        {
            // GetElementsByTagName matches the qualified name as written, so the prefix must be
            // the one the document uses. Only the first match is encrypted, and an empty result
            // gives null.
            XmlElement element = document.GetElementsByTagName(elementName)[0] as XmlElement;
            if (element == null)
            {
                throw new ArgumentException("The document has no element " + elementName + ".", "elementName");
            }

            byte[] encryptionKey;
            byte[] macKey;
            DeriveKeys(passPhrase, saltValue, out encryptionKey, out macKey);

            using (Aes aes = CreateAes(encryptionKey))
            {
                EncryptedXml encryptedXml = new EncryptedXml();
                // With content set to false, the whole element, tags included, is encrypted, which
                // is why Type is set to the element URI.
                byte[] cipher = encryptedXml.EncryptData(element, aes, false);

                EncryptedData encryptedData = new EncryptedData();
                encryptedData.Type = EncryptedXml.XmlEncElementUrl;
                // No KeyInfo is written, so the key comes only from the pass phrase and salt given
                // to DecryptXml.
                encryptedData.EncryptionMethod = new EncryptionMethod(EncryptedXml.XmlEncAES256Url);
                encryptedData.CipherData.CipherValue = cipher;

                XmlElement property = document.CreateElement("EncryptionProperty", EncryptedXml.XmlEncNamespaceUrl);
                property.SetAttribute("Id", PassPhraseCheckId);
                property.InnerText = Convert.ToBase64String(ComputeMac(macKey, PassPhraseCheckLabel, PassPhraseCheckLabel.Length));
                encryptedData.AddProperty(new EncryptionProperty(property));

                EncryptedXml.ReplaceElement(element, encryptedData, false);
            }
        }

        /// <summary>
        /// Replaces the EncryptedData element of the document by the element it holds.
        /// </summary>
        public static DecryptionStatus DecryptXml(XmlDocument document, string passPhrase, string saltValue)
        {
            // Looked up by local name in the XML Encryption namespace, so any prefix matches. Only
            // the first EncryptedData element is decrypted per call.
            XmlElement encryptedElement = document.GetElementsByTagName("EncryptedData", EncryptedXml.XmlEncNamespaceUrl)[0] as XmlElement;
            if (encryptedElement == null)
            {
                return DecryptionStatus.Failed;
            }

            byte[] encryptionKey;
            byte[] macKey;
            DeriveKeys(passPhrase, saltValue, out encryptionKey, out macKey);

            try
            {
                EncryptedData encryptedData = new EncryptedData();
                encryptedData.LoadXml(encryptedElement);

                string expectedCheck = Convert.ToBase64String(ComputeMac(macKey, PassPhraseCheckLabel, PassPhraseCheckLabel.Length));
                // A mismatch returns before any decryption and leaves the document unchanged. An
                // element without a PassPhraseCheck property skips this check and goes straight to
                // decryption.
                foreach (EncryptionProperty property in encryptedData.EncryptionProperties)
                {
                    if (property.Id == PassPhraseCheckId && property.PropertyElement.InnerText != expectedCheck)
                    {
                        return DecryptionStatus.PassPhraseMismatch;
                    }
                }

                using (Aes aes = CreateAes(encryptionKey))
                {
                    EncryptedXml encryptedXml = new EncryptedXml(document);
                    byte[] plain = encryptedXml.DecryptData(encryptedData, aes);
                    // ReplaceData parses the decrypted bytes as XML in place of the EncryptedData
                    // element; text that is not XML ends as an XmlException and the result Failed.
                    encryptedXml.ReplaceData(encryptedElement, plain);
                }
            }
            catch (CryptographicException)
            {
                return DecryptionStatus.Failed;
            }
            catch (XmlException)
            {
                return DecryptionStatus.Failed;
            }

            return DecryptionStatus.Success;
        }

        /// <summary>
        /// Decrypts a base64 DPAPI blob with the given entropy, in the machine's scope when
        /// useMachineScope is set, else the user's. Returns an empty string when it fails.
        /// </summary>
        public static string DecryptUsingDPAPI(string encryptedValue, char[] entropy, string description, bool useMachineScope)
        {
            try
            {
                // The entropy and scope must match those used when the value was protected. A null
                // value reaches FromBase64String, and its ArgumentNullException is caught below.
                byte[] plain = ProtectedData.Unprotect(
                    Convert.FromBase64String(encryptedValue),
                    entropy == null ? null : Encoding.UTF8.GetBytes(entropy),
                    useMachineScope ? DataProtectionScope.LocalMachine : DataProtectionScope.CurrentUser);
                return Encoding.UTF8.GetString(plain);
            }
            catch (Exception ex) when (ex is CryptographicException || ex is FormatException || ex is ArgumentNullException)
            {
                LocksmithLog.ServiceLogger.Error("DataProtection.DecryptUsingDPAPI - " + description + " could not be decrypted: " + ex.Message);
                return string.Empty;
            }
        }

        private static void DeriveKeys(string passPhrase, string saltValue, out byte[] encryptionKey, out byte[] macKey)
        {
            byte[] salt;
            using (SHA256 sha = SHA256.Create())
            {
                // Hashing the salt text gives a 32-byte salt for any input, including null or
                // empty, which meets the 8-byte minimum that Rfc2898DeriveBytes requires.
                salt = sha.ComputeHash(Encoding.UTF8.GetBytes(saltValue ?? string.Empty));
            }

            using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(passPhrase ?? string.Empty, salt, Iterations))
            {
                // The order matters: the first 32 bytes are the AES key and the next 32 are the
                // HMAC key, so swapping them makes every stored value unreadable.
                encryptionKey = derive.GetBytes(KeySize);
                macKey = derive.GetBytes(KeySize);
            }
        }

        private static Aes CreateAes(byte[] key)
        {
            Aes aes = Aes.Create();
            aes.KeySize = KeySize * 8;
            aes.Mode = CipherMode.CBC;
            aes.Padding = PaddingMode.PKCS7;
            aes.Key = key;
            return aes;
        }

        private static byte[] ComputeMac(byte[] key, byte[] data, int count)
        {
            using (HMACSHA256 hmac = new HMACSHA256(key))
            {
                return hmac.ComputeHash(data, 0, count);
            }
        }

        private static bool BytesEqual(byte[] left, byte[] right)
        {
            if (left.Length != right.Length)
            {
                return false;
            }

            for (int i = 0; i < left.Length; i++)
            {
                if (left[i] != right[i])
                {
                    return false;
                }
            }

            return true;
        }
    }
}
