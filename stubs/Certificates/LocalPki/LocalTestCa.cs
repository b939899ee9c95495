// Part of the stand-in for the certificate services (certificate-management service, CA manager,
// Windows certificate-enrolment COM library): the local test certificate authority that signs
// every certificate the stand-ins issue. It is made at first use and kept in the folder named by
// the appSettings key "LocalTestCaFolder" (default: LocalTestCa in the program's folder):
// ca.cer (its self-signed certificate), ca.key.xml (its RSA key) and requests.txt (the last
// request number it gave out). Like a standalone CA set to leave requests pending, it holds the
// requests made through a CA name for an administrator's approval while the folder has a file
// <CA name>.hold: a held request is kept as request-<id>.der; the administrator approves it by
// creating request-<id>.approved; the certificate is signed when the request is next asked for
// and kept as request-<id>.cer.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace LocalPki
{
    internal sealed class LocalTestCa
    {
        public const string FolderSetting = "LocalTestCaFolder";
        private const string CaSubject = "CN=Local Test CA";
        private const int CaKeyLength = 2048;

        private static readonly object instanceLock = new object();
        private static LocalTestCa instance;

        private readonly object requestLock = new object();
        private readonly string folder;
        private readonly RSACryptoServiceProvider key;

        private LocalTestCa(string folder, X509Certificate2 certificate, RSACryptoServiceProvider key)
        {
            this.folder = folder;
            this.Certificate = certificate;
            this.key = key;
        }

        /// <summary>
        /// The CA of the configured folder, loaded from it or made there at first use.
        /// </summary>
        public static LocalTestCa Instance
        {
            get
            {
                lock (instanceLock)
                {
                    if (instance == null)
                    {
                        string folder = ConfigurationManager.AppSettings[FolderSetting];
                        if (string.IsNullOrEmpty(folder))
                        {
                            folder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "LocalTestCa");
                        }
                        instance = OpenOrCreate(folder);
                    }
                    return instance;
                }
            }
        }

        /// <summary>
        /// The CA's self-signed certificate, without its key.
        /// </summary>
        public X509Certificate2 Certificate { get; private set; }

        /// <summary>
        /// The CA's common name, as requests name it.
        /// </summary>
        public string Name
        {
            get { return this.Certificate.GetNameInfo(X509NameType.SimpleName, false); }
        }

        /// <summary>
        /// Signs a certificate for the subject and public key, valid for one year, with the given
        /// extensions (each an encoded Extension element) and a basic-constraints extension that
        /// marks it as an end entity.
        /// </summary>
        public X509Certificate2 Issue(byte[] subject, byte[] subjectPublicKeyInfo, IList<byte[]> extensions)
        {
            List<byte[]> all = new List<byte[]>();
            bool hasBasicConstraints = false;
            foreach (byte[] extension in extensions)
            {
                hasBasicConstraints |= CertificateExtensions.OidOf(extension) == CertificateExtensions.BasicConstraintsOid;
                all.Add(extension);
            }
            if (!hasBasicConstraints)
            {
                all.Add(CertificateExtensions.BasicConstraints(false));
            }

            DateTime now = DateTime.UtcNow;
            byte[] issuer = this.Certificate.SubjectName.RawData;
            byte[] certificate;
            lock (this.key)
            {
                certificate = Sign(this.key, issuer, subject, subjectPublicKeyInfo, all, now.AddHours(-1), now.AddYears(1));
            }
            return new X509Certificate2(certificate);
        }

        /// <summary>
        /// The next request number, kept in requests.txt across runs.
        /// </summary>
        public int NextRequestId()
        {
            lock (this.requestLock)
            {
                string path = Path.Combine(this.folder, "requests.txt");
                int last = 0;
                if (File.Exists(path))
                {
                    int.TryParse(File.ReadAllText(path).Trim(), out last);
                }
                last++;
                File.WriteAllText(path, last.ToString());
                return last;
            }
        }

        /// <summary>
        /// Whether the requests made through the CA name are held for approval.
        /// </summary>
        public bool HoldsRequests(string caName)
        {
            return File.Exists(Path.Combine(this.folder, caName + ".hold"));
        }

        /// <summary>
        /// Keeps the request (as Issue takes it) for approval and returns its request number.
        /// </summary>
        public int Hold(byte[] subject, byte[] subjectPublicKeyInfo, IList<byte[]> extensions)
        {
            int requestId = this.NextRequestId();
            File.WriteAllBytes(this.RequestPath(requestId, ".der"), Der.Sequence(subject, subjectPublicKeyInfo, Der.Sequence(extensions)));
            return requestId;
        }

        /// <summary>
        /// A held request by its number: false when there is no such request; else the
        /// certificate, signed when the request has been approved, or null while it waits.
        /// </summary>
        public bool TryGetHeld(int requestId, out X509Certificate2 certificate)
        {
            certificate = null;
            string issuedPath = this.RequestPath(requestId, ".cer");
            string requestPath = this.RequestPath(requestId, ".der");
            lock (this.requestLock)
            {
                if (File.Exists(issuedPath))
                {
                    certificate = new X509Certificate2(File.ReadAllBytes(issuedPath));
                    return true;
                }
                if (!File.Exists(requestPath))
                {
                    return false;
                }
                if (File.Exists(this.RequestPath(requestId, ".approved")))
                {
                    DerReader request = new DerReader(File.ReadAllBytes(requestPath)).ReadSequence();
                    byte[] subject = request.ReadElement();
                    byte[] subjectPublicKeyInfo = request.ReadElement();
                    List<byte[]> extensions = new List<byte[]>();
                    DerReader extensionReader = request.ReadSequence();
                    while (extensionReader.HasData)
                    {
                        extensions.Add(extensionReader.ReadElement());
                    }
                    certificate = this.Issue(subject, subjectPublicKeyInfo, extensions);
                    File.WriteAllBytes(issuedPath, certificate.RawData);
                }
                return true;
            }
        }

        private string RequestPath(int requestId, string extension)
        {
            return Path.Combine(this.folder, "request-" + requestId + extension);
        }

        private static LocalTestCa OpenOrCreate(string folder)
        {
            string certificatePath = Path.Combine(folder, "ca.cer");
            string keyPath = Path.Combine(folder, "ca.key.xml");

            RSACryptoServiceProvider key = new RSACryptoServiceProvider();
            key.PersistKeyInCsp = false;
            if (File.Exists(certificatePath) && File.Exists(keyPath))
            {
                key.FromXmlString(File.ReadAllText(keyPath));
                return new LocalTestCa(folder, new X509Certificate2(File.ReadAllBytes(certificatePath)), key);
            }

            key.Dispose();
            key = RsaKeys.Create(CaKeyLength);
            byte[] subject = new X500DistinguishedName(CaSubject).RawData;
            List<byte[]> extensions = new List<byte[]>();
            extensions.Add(CertificateExtensions.BasicConstraints(true));
            // Certificate signing (0x04) and CRL signing (0x02).
            extensions.Add(CertificateExtensions.KeyUsage(0x04 | 0x02, true));
            DateTime now = DateTime.UtcNow;
            byte[] certificate = Sign(key, subject, subject, RsaKeys.SubjectPublicKeyInfo(key), extensions, now.AddHours(-1), now.AddYears(10));

            Directory.CreateDirectory(folder);
            File.WriteAllText(keyPath, key.ToXmlString(true));
            File.WriteAllBytes(certificatePath, certificate);
            return new LocalTestCa(folder, new X509Certificate2(certificate), key);
        }

        /// <summary>
        /// An X.509 v3 certificate (RFC 5280) signed with SHA-256 and RSA, with a random serial.
        /// </summary>
        private static byte[] Sign(RSACryptoServiceProvider issuerKey, byte[] issuer, byte[] subject, byte[] subjectPublicKeyInfo, IList<byte[]> extensions, DateTime notBefore, DateTime notAfter)
        {
            byte[] serial = new byte[16];
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                random.GetBytes(serial);
            }
            serial[0] = (byte)((serial[0] & 0x7F) | 0x01);

            SignatureAlgorithm algorithm = SignatureAlgorithm.Sha256;
            List<byte[]> fields = new List<byte[]>();
            fields.Add(Der.ContextConstructed(0, Der.Integer(2)));
            fields.Add(Der.UnsignedInteger(serial));
            fields.Add(Der.AlgorithmIdentifier(algorithm.SignatureOid));
            fields.Add(issuer);
            fields.Add(Der.Sequence(Der.Time(notBefore), Der.Time(notAfter)));
            fields.Add(subject);
            fields.Add(subjectPublicKeyInfo);
            if (extensions.Count > 0)
            {
                fields.Add(Der.ContextConstructed(3, Der.Sequence(extensions)));
            }

            byte[] toBeSigned = Der.Sequence(fields);
            byte[] signature = issuerKey.SignData(toBeSigned, algorithm.Name);
            return Der.Sequence(toBeSigned, Der.AlgorithmIdentifier(algorithm.SignatureOid), Der.BitString(signature, 0));
        }
    }
}
