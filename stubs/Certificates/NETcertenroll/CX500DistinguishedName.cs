// Stand-in for the Windows certificate-enrolment COM library: a distinguished name.
// The library's "...Class" coclasses are plain subclasses here.
using System.Security.Cryptography.X509Certificates;

namespace NETcertenroll
{
    public class CX500DistinguishedName
    {
        /// <summary>
        /// Encodes a name such as "CN=printer1, O=Org, C=US"; a string that is not a
        /// distinguished name throws CryptographicException.
        /// </summary>
        public void Encode(string strName, X500NameFlags NameFlags)
        {
            this.EncodedName = new X500DistinguishedName(strName).RawData;
        }

        internal byte[] EncodedName { get; private set; }
    }

    public class CX500DistinguishedNameClass : CX500DistinguishedName
    {
    }
}
