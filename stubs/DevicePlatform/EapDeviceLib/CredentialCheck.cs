// Stand-in for the device-communication platform: checks the credentials a request sent against
// the ones a simulated device accepts (its <credentials> element in the device file). A credential
// that was not sent is not tried (eapCredentialBlocked); one that was sent works (eapSuccess) or
// is rejected (eapFailure):
//   - admin password: works when it equals adminPassword or the device has none; when the request
//     requires a valid TLS certificate and the device's is marked invalid, the embedded web server
//     cannot be used (connection and admin eapError);
//   - SNMPv1 read (get community) and read/write read (set community): work when equal to either
//     community of the device; read/write write: works when equal to snmpSetCommunity;
//   - SNMPv3: works when user and both passwords are equal and the protocols match the ones the
//     device names (a protocol the device does not name is not checked; "Sha", "SHA1", "Aes",
//     "Aes128", "Des", "des56" are all understood).
// A device without snmpSetCommunity is in SNMPv1 read-only mode.
using System;
using System.Collections.Generic;
using System.Xml.Linq;

namespace EapDeviceLib
{
    internal class CredentialCheck
    {
        internal const string SnmpV3 = "snmpV3";

        // Write parameters of an <mco credential="snmpV3"> and the <credentials> attributes they set.
        internal static readonly Dictionary<string, string> SnmpV3Attributes = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "username", "snmpV3User" },
            { "authPassword", "snmpV3AuthPassword" },
            { "authProtocol", "snmpV3AuthProtocol" },
            { "privacyPassword", "snmpV3PrivacyPassword" },
            { "privacyProtocol", "snmpV3PrivacyProtocol" }
        };

        internal CredentialCheck(XElement device, DeviceCredentials sent)
        {
            XElement accepted = device.Element("credentials") ?? new XElement("credentials");
            bool tlsValid = (bool?)device.Attribute("tlsCertificateValid") ?? true;
            this.TlsRejected = sent.RequireValidTLSCertificate && !tlsValid;

            string getCommunity = (string)accepted.Attribute("snmpGetCommunity");
            string setCommunity = (string)accepted.Attribute("snmpSetCommunity");

            DeviceAuthenticationResponse authentication = new DeviceAuthenticationResponse();
            authentication.PingResponse = CredentialAuthenticationResponse.eapSuccess;
            if (this.TlsRejected)
            {
                authentication.AdminConnectionResponse = CredentialAuthenticationResponse.eapError;
                authentication.AdminResponse = CredentialAuthenticationResponse.eapError;
            }
            else
            {
                string adminPassword = (string)accepted.Attribute("adminPassword");
                authentication.AdminConnectionResponse = CredentialAuthenticationResponse.eapSuccess;
                authentication.AdminResponse = Check(sent.AdminPassword, string.IsNullOrEmpty(adminPassword) || sent.AdminPassword == adminPassword);
            }
            authentication.SnmpV1ReadResponse = Check(sent.SnmpGetCommunityName, IsOneOf(sent.SnmpGetCommunityName, getCommunity, setCommunity));
            authentication.SnmpV1ReadWriteReadResponse = Check(sent.SnmpSetCommunityName, IsOneOf(sent.SnmpSetCommunityName, getCommunity, setCommunity));
            authentication.SnmpV1ReadWriteWriteResponse = Check(sent.SnmpSetCommunityName, IsOneOf(sent.SnmpSetCommunityName, setCommunity));
            authentication.SnmpV3Response = Check(sent.SnmpV3Username, SnmpV3Matches(accepted, sent));
            authentication.SnmpV1ReadOnlyMode = string.IsNullOrEmpty(setCommunity);
            this.Authentication = authentication;
        }

        internal DeviceAuthenticationResponse Authentication { get; private set; }

        internal bool TlsRejected { get; private set; }

        internal bool AnySent
        {
            get
            {
                DeviceAuthenticationResponse a = this.Authentication;
                return a.AdminResponse != CredentialAuthenticationResponse.eapCredentialBlocked
                    || a.SnmpV1ReadResponse != CredentialAuthenticationResponse.eapCredentialBlocked
                    || a.SnmpV1ReadWriteReadResponse != CredentialAuthenticationResponse.eapCredentialBlocked
                    || a.SnmpV3Response != CredentialAuthenticationResponse.eapCredentialBlocked;
            }
        }

        internal bool CanRead
        {
            get
            {
                DeviceAuthenticationResponse a = this.Authentication;
                return Works(a.AdminResponse) || Works(a.SnmpV1ReadResponse) || Works(a.SnmpV1ReadWriteReadResponse) || Works(a.SnmpV3Response);
            }
        }

        internal bool CanWrite
        {
            get
            {
                DeviceAuthenticationResponse a = this.Authentication;
                return Works(a.AdminResponse) || Works(a.SnmpV1ReadWriteWriteResponse) || Works(a.SnmpV3Response);
            }
        }

        private static bool Works(CredentialAuthenticationResponse response)
        {
            return response == CredentialAuthenticationResponse.eapSuccess;
        }

        private static CredentialAuthenticationResponse Check(string sent, bool accepted)
        {
            if (string.IsNullOrEmpty(sent))
            {
                return CredentialAuthenticationResponse.eapCredentialBlocked;
            }
            return accepted ? CredentialAuthenticationResponse.eapSuccess : CredentialAuthenticationResponse.eapFailure;
        }

        private static bool IsOneOf(string sent, params string[] accepted)
        {
            foreach (string value in accepted)
            {
                if (!string.IsNullOrEmpty(value) && value == sent)
                {
                    return true;
                }
            }
            return false;
        }

        private static bool SnmpV3Matches(XElement accepted, DeviceCredentials sent)
        {
            string user = (string)accepted.Attribute("snmpV3User");
            if (string.IsNullOrEmpty(user) || user != sent.SnmpV3Username
                || ((string)accepted.Attribute("snmpV3AuthPassword") ?? string.Empty) != (sent.SnmpV3AuthenticationPassword ?? string.Empty)
                || ((string)accepted.Attribute("snmpV3PrivacyPassword") ?? string.Empty) != (sent.SnmpV3PrivacyPassword ?? string.Empty))
            {
                return false;
            }

            string authProtocol = (string)accepted.Attribute("snmpV3AuthProtocol");
            if (authProtocol != null && ParseAuthenticationProtocol(authProtocol) != sent.SnmpV3AuthenticationProtocol)
            {
                return false;
            }

            string privacyProtocol = (string)accepted.Attribute("snmpV3PrivacyProtocol");
            return privacyProtocol == null || ParsePrivacyProtocol(privacyProtocol) == sent.SnmpV3PrivacyProtocol;
        }

        // The file may name a protocol by its family and key size ("Sha", "SHA1", "Aes", "Aes128").
        private static DeviceCredentials.SnmpV3AuthenticationProtocolType ParseAuthenticationProtocol(string text)
        {
            if (text.StartsWith("md5", StringComparison.OrdinalIgnoreCase))
            {
                return DeviceCredentials.SnmpV3AuthenticationProtocolType.Md5;
            }
            if (text.StartsWith("sha", StringComparison.OrdinalIgnoreCase))
            {
                return DeviceCredentials.SnmpV3AuthenticationProtocolType.Sha;
            }
            throw new EapException("\"" + text + "\" is not an SNMPv3 authentication protocol in the device file.");
        }

        private static DeviceCredentials.SnmpV3PrivacyProtocolType ParsePrivacyProtocol(string text)
        {
            if (text.StartsWith("des", StringComparison.OrdinalIgnoreCase))
            {
                return DeviceCredentials.SnmpV3PrivacyProtocolType.Des;
            }
            if (text.StartsWith("aes", StringComparison.OrdinalIgnoreCase))
            {
                return DeviceCredentials.SnmpV3PrivacyProtocolType.Aes;
            }
            throw new EapException("\"" + text + "\" is not an SNMPv3 privacy protocol in the device file.");
        }
    }
}
