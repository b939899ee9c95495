// Stand-in for the device-communication platform: the certificate signing request a simulated
// device makes when an <mco csr="true"> is read. The device makes a new RSA key pair of the
// read's "keyLength" parameter, keeps it in the <mco> as <key> (RSA key XML, replacing the one
// before) and answers a PKCS#10 request (PEM) for that key, signed with it (SHA-256), whose
// subject is CN=<the read's "commonName" parameter>, or CN=<the device's host name (its
// <mco identity="hostName">)> when that parameter is empty. The request encoding is the
// certificate stand-in's (stubs/Certificates/LocalPki, compiled in here).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Linq;
using LocalPki;

namespace EapDeviceLib
{
    internal static class DeviceCsr
    {
        internal static string Create(XElement device, XElement element, IDictionary<string, object> parameters)
        {
            object keyLength;
            object commonName;
            parameters.TryGetValue("keyLength", out keyLength);
            parameters.TryGetValue("commonName", out commonName);
            string name = McoValues.Format(commonName);
            if (name.Length == 0)
            {
                name = (string)device.Elements("mco").FirstOrDefault(e => (string)e.Attribute("identity") == "hostName") ?? string.Empty;
            }

            using (RSACryptoServiceProvider key = RsaKeys.Create(keyLength == null ? 2048 : int.Parse(McoValues.Format(keyLength))))
            {
                element.SetElementValue("key", key.ToXmlString(true));
                byte[] request = CertificationRequest.Create(new X500DistinguishedName("CN=" + name).RawData, key, new List<byte[]>(), SignatureAlgorithm.Sha256);
                return "-----BEGIN CERTIFICATE REQUEST-----\n" + Convert.ToBase64String(request, Base64FormattingOptions.InsertLineBreaks) + "\n-----END CERTIFICATE REQUEST-----";
            }
        }
    }
}
