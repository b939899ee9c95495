// Stand-in for the Windows certificate-enrolment COM library: the private key of a request.
// The library's "...Class" coclasses are plain subclasses here.
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using LocalPki;

namespace NETcertenroll
{
    /// <summary>
    /// An RSA key pair made by Create with the length set before; the key stays in memory with
    /// this object (MachineContext chooses the store the issued certificate goes to).
    /// </summary>
    public class CX509PrivateKey
    {
        public int Length { get; set; }

        public X509KeySpec KeySpec { get; set; }

        public X509PrivateKeyExportFlags ExportPolicy { get; set; }

        public X509PrivateKeyUsageFlags KeyUsage { get; set; }

        public bool MachineContext { get; set; }

        public CCspInformations CspInformations { get; set; }

        internal RSACryptoServiceProvider Key { get; private set; }

        /// <summary>
        /// Makes the key pair. A length the provider does not support fails as the provider
        /// reports it, with NTE_BAD_FLAGS.
        /// </summary>
        public void Create()
        {
            try
            {
                this.Key = RsaKeys.Create(this.Length);
            }
            catch (CryptographicException e)
            {
                throw new COMException(e.Message, ComErrors.BadFlags);
            }
        }
    }

    public class CX509PrivateKeyClass : CX509PrivateKey
    {
    }
}
