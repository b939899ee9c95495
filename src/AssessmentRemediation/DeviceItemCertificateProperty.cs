#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;

using Common;
using DataObjects;
using LocksmithCore;
using McoTranslation.Message;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.ComponentModel.Design;

#endregion

namespace AssessmentRemediation
{
    /// <summary>
    /// Reads one named property (PropertyName) from each certificate in a device value.
    /// </summary>
    public class DeviceItemCertificateProperty : DeviceItem
    {
        #region Device Item Constructors

        internal DeviceItemCertificateProperty(ItemId id) : base(id)
        {
        }

        internal DeviceItemCertificateProperty(ItemId id, ItemId configItemId)
            : base(id, configItemId)
        {
        }

        // In a .DAT Config, DeviceItemCertificateProperty appears as properties under:
        //  <PrimaryCertificate>
        //      <SubjectName>
        //           <string> item </string>
        //      </SubjectName>
        //  </PrimaryCertificate>
        // Here,  "PrimaryCertificate" = the DatItemId name member; "SubjectName" = the PropertyName member
        //        "string" = the TokenName member. Evaluating ParseSubjectNameProperty will explain these 2 members

        #endregion Device Item Constructors


        //Name of the property from the certificate we want
        internal const string subjectAlternativeNameOID = "2.5.29.17";  //from http://msdn.microsoft.com/en-us/library/aa376536%28v=vs.85%29.aspx
        internal const string dnsNameSymbol = "DNS Name=";
        internal const string delimiter = "|";

        private const string SubjectNameProperty = "SubjectName";
        private const string KeyLengthProperty = "KeyLength";
        private const string SignatureAlgorithmProperty = "SignatureAlgorithm";
        private const string VerifyProperty = "Verify";
        private const string ExpirationProperty = "NotAfter";
        private const string ThumbprintProperty = "Thumbprint";
        private const string SubjectAlternativeNameProperty = "SubjectAlternativeName";

        internal string PropertyName { get; set; }
        internal char Delimeter { get; set; }
        internal string TokenName { get; set; }

        /// <summary>
        /// The certificate on the device is flattenned into a configItemValue (LabelValue) with the ContentsType of Collection (or more specifically CertDeviceProperty) and a ValueType of String.
        /// </summary>
        internal override bool CreateDeviceValue(LabelValue configItemValue, out LabelValue deviceValue)
        {
            bool retVal = false;
            // With several certificates each match overwrites the value, so the last certificate
            // wins.
            deviceValue = new LabelValue(DeviceValueContents, DeviceValueType);
            List<X509Certificate2> values = configItemValue.ValueAsCert();

            foreach (X509Certificate2 cert in values)
            {
                //  The certificate properties are mapped to
                //    SubjectName
                //    Expiration
                //    KeyLength
                //    SignatureAlgorithm
                //    Subject Alternative Name
                //    Verify
                //    Thumbprint

                if (PropertyName.Equals(SubjectNameProperty))
                {
                    deviceValue.SetValue(ParseSubjectNameProperty(cert));
                    retVal = true;
                }
                else if (PropertyName.Equals(KeyLengthProperty))
                {
                    // KeySize of the public key, e.g. 2048 for a 2048-bit RSA key.
                    deviceValue.SetValue(cert.PublicKey.Key.KeySize);
                    retVal = true;
                }
                else if (PropertyName.Equals(SignatureAlgorithmProperty))
                {
                    deviceValue.SetValue(cert.SignatureAlgorithm.FriendlyName);
                    retVal = true;
                }
                else if (PropertyName.Equals(VerifyProperty))
                {
                    // Verify builds a chain with the local machine's trust settings, so the result
                    // can differ between hosts.
                    deviceValue.SetValue(cert.Verify());
                    retVal = true;
                }
                else if (PropertyName.Equals(ExpirationProperty))
                {
                    deviceValue.SetValue(cert.NotAfter);
                    retVal = true;
                }
                else if (PropertyName.Equals(ThumbprintProperty))
                {
                    deviceValue.SetValue(cert.Thumbprint);
                    retVal = true;
                }
                else if (PropertyName.Equals(SubjectAlternativeNameProperty))
                {
                    X509ExtensionEnumerator enumerator = cert.Extensions.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        X509Extension cx = enumerator.Current;
                        if (cx.Oid.Value.Equals(subjectAlternativeNameOID))
                        {
                            AsnEncodedData ssd = new AsnEncodedData(cx.Oid, cx.RawData);
                            string data = ssd.Format(true);
                            data = data.Replace(Environment.NewLine, DeviceItemCertificateProperty.delimiter);
                            // Removes the "DNS Name=" labels, so "DNS Name=a\r\nDNS Name=b\r\n"
                            // becomes "a|b".
                            data = data.Replace(dnsNameSymbol, string.Empty);
                            data = data.TrimEnd(DeviceItemCertificateProperty.delimiter.ToCharArray());
                            deviceValue.SetValue(data);
                            retVal = true;
                        }
                    }
                    // A certificate without the extension still succeeds, with an empty string.
                    if (!retVal)
                    {
                        deviceValue.SetValue(string.Empty);
                        retVal = true;
                    }
                }
            } // for each cert
            // False only when PropertyName matches none of the known properties or no certificate
            // was present.
            return retVal;
        }

        /// <summary>
        /// In the case of SubjectName there are several "SubjectName" values to be found.  Parse it out here.
        /// </summary>
        /// <param name="cert"></param>
        /// <returns></returns>
        private List<string> ParseSubjectNameProperty(X509Certificate2 cert)
        {
            List<string> retVal = new List<string>();
            // Splits the subject by Delimeter and keeps the text after the first '=' of each part
            // that starts with TokenName; e.g. "CN=a, O=b" split by ',' with token "CN" gives
            // ["a"].
            string[] allItems = cert.SubjectName.Name.Split(this.Delimeter);

            foreach (string item in allItems)
            {
                if (item.Trim().StartsWith(this.TokenName))
                {
                    string itemValue = item.Substring((item.IndexOf('=') + 1));
                    retVal.Add(itemValue);
                }
            }
            // Always returns at least one element so an absent token yields an empty string.
            if (retVal.Count == 0)
            {
                retVal.Add(string.Empty);
            }

            return retVal;
        }

        /// <summary>
        /// Search a certificate Vector for a certificate property - not really useful since cannot get device to return a Certificate yet.
        /// </summary>
        /// <param name="configItemValue"></param>
        /// <param name="deviceValue"></param>
        /// <returns></returns>
        public override bool CreateConfigItemValue(LabelValue deviceValue, out LabelValue configItemValue)
        {
            // Certificates cannot be rebuilt from a property value, so this direction always
            // fails.
            configItemValue = null;

            return false;
        }
    }
}
