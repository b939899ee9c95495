// Stand-in for the device-communication platform: how a simulated device of the device file
// answers one device's part of a request.
//
// An address that no <device> has gets eapCommunicationError, every credential eapTimeout and no
// MCOs. Otherwise each credential sent is checked against the device's <credentials> (see
// CredentialCheck). A request that only reads needs one credential that reads (admin password,
// either SNMPv1 community or SNMPv3); one that writes needs one that writes (admin password, the
// SNMPv1 set community or SNMPv3). Without it the device answers eapNotEnoughDeviceCredentials
// when no credential was sent and eapAuthenticationFailure when the ones sent were rejected.
// Otherwise it answers eapSuccess with every requested MCO:
//   - an MCO the device has no <mco> for: Unsupported / REASON_NOT_SUPPORTED;
//   - an <mco result="..." reason="...">: that result and reason, no value;
//   - an <mco check="admin">: whether the admin password works (true, Success), a rejected or
//     missing one (false, RESULT_OBJ_NO_ACCESS / mcoDeviceCredentialAuthFailed), or a TLS
//     certificate that the request requires valid and the device marks invalid
//     (tlsCertificateValid="false") (false, mcofailure / mcoDeviceSecureChannelEstablishmentFailed);
//   - an <mco csr="true">: a new certificate signing request of the device (see DeviceCsr);
//   - a read (a read request, or an MCO without a value in a Set or POST request): the <mco>'s
//     value (see McoValues); an <mco credential="adminPassword"> (or another attribute name of
//     <credentials>) reads that credential; a read that carries a "password" parameter is a
//     password check and answers, instead of the value, NOT_SET (the value is empty), SET_Match
//     (it equals the parameter) or SET_NoMatch;
//   - a write: a Boolean, Integer or Float value that does not parse gives RESULT_OBJ_WRONG_TYPE;
//     otherwise the value is stored in the file (a credential MCO stores it in <credentials>, so
//     the device accepts the new credential from then on) and read back. An
//     <mco credential="snmpV3"> also takes the SNMPv3 user from the write's parameters
//     (username, authPassword, authProtocol, privacyPassword, privacyProtocol) and drops it when
//     the value written is false.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using McoCommonLib.MCObjectModel;
using ValueType = McoCommonLib.MCObjectModel.ValueType;
using McoTranslation.Message;

namespace EapDeviceLib
{
    internal static class SimulatedDevice
    {
        internal static McoDeviceResponse Answer(DeviceInformation request, List<Mco> mcos)
        {
            try
            {
                return DeviceFile.Use(document => Answer(DeviceFile.FindDevice(document, request.DeviceAddress), request, mcos));
            }
            catch (EapException)
            {
                // The device file became unreadable while the request ran: the request failed on
                // this side.
                return new McoDeviceResponse(DeviceResultCode.eapFailed, AllCredentials(CredentialAuthenticationResponse.eapError));
            }
        }

        private static McoDeviceResponse Answer(XElement device, DeviceInformation request, List<Mco> mcos)
        {
            if (device == null)
            {
                return new McoDeviceResponse(DeviceResultCode.eapCommunicationError, AllCredentials(CredentialAuthenticationResponse.eapTimeout));
            }

            CredentialCheck check = new CredentialCheck(device, request.DeviceCredentials ?? new DeviceCredentials());
            bool writes = request.RequestOperationType != RequestOperationType.GetOid && mcos.Any(m => m.Value != null);
            bool allowed = writes ? check.CanWrite : check.CanRead;
            if (!allowed)
            {
                DeviceResultCode code = check.AnySent ? DeviceResultCode.eapAuthenticationFailure : DeviceResultCode.eapNotEnoughDeviceCredentials;
                return new McoDeviceResponse(code, check.Authentication);
            }

            McoDeviceResponse response = new McoDeviceResponse(DeviceResultCode.eapSuccess, check.Authentication);
            foreach (Mco requested in mcos)
            {
                McoResponseResult result;
                Mco answer = AnswerMco(device, check, requested, writes && requested.Value != null, out result);
                response.McoResponses.Add(answer, result);
            }
            return response;
        }

        private static Mco AnswerMco(XElement device, CredentialCheck check, Mco requested, bool write, out McoResponseResult result)
        {
            XElement element = device.Elements("mco").FirstOrDefault(
                e => string.Equals((string)e.Attribute("name"), requested.Name, StringComparison.OrdinalIgnoreCase));
            Mco answer = new Mco(requested.Name, null, requested.Type);
            if (element == null)
            {
                result = new McoResponseResult(McoResultCode.Unsupported, McoResultReason.REASON_NOT_SUPPORTED);
                return answer;
            }

            ValueType valueType = McoValues.GetValueType(element);
            answer.Metadata.Capabilities["ValueType"] = valueType;
            string contentsType = (string)element.Attribute("contentsType");
            if (contentsType != null)
            {
                answer.Metadata.Capabilities["ValueContentsType"] = contentsType;
            }

            if (element.Attribute("result") != null)
            {
                result = new McoResponseResult(
                    ParseEnum<McoResultCode>((string)element.Attribute("result")),
                    ParseEnum<McoResultReason>((string)element.Attribute("reason") ?? McoResultReason.REASON_UNKNOWN.ToString()));
                return answer;
            }

            string checkName = (string)element.Attribute("check");
            if (checkName != null)
            {
                result = AnswerCheck(check, checkName, answer);
                return answer;
            }

            if ((string)element.Attribute("csr") == "true")
            {
                answer.Value = DeviceCsr.Create(device, element, requested.Parameters);
                result = new McoResponseResult(McoResultCode.Success, McoResultReason.REASON_UNKNOWN);
                return answer;
            }

            if (write)
            {
                if (!McoValues.Fits(requested.Value, valueType))
                {
                    result = new McoResponseResult(McoResultCode.RESULT_OBJ_WRONG_TYPE, McoResultReason.REASON_INVALID_TYPE);
                    return answer;
                }
                Write(device, element, requested);
            }

            object password;
            answer.Value = Read(device, element, valueType);
            if (!write && requested.Parameters.TryGetValue("password", out password))
            {
                string value = McoValues.Format(answer.Value);
                answer.Value = value.Length == 0 ? "NOT_SET" : value == McoValues.Format(password) ? "SET_Match" : "SET_NoMatch";
            }
            result = new McoResponseResult(McoResultCode.Success, McoResultReason.REASON_UNKNOWN);
            return answer;
        }

        private static McoResponseResult AnswerCheck(CredentialCheck check, string checkName, Mco answer)
        {
            if (checkName != "admin")
            {
                throw new EapException("Unknown check \"" + checkName + "\" in the device file.");
            }

            answer.Value = check.Authentication.AdminResponse == CredentialAuthenticationResponse.eapSuccess;
            if (check.TlsRejected)
            {
                return new McoResponseResult(McoResultCode.mcofailure, McoResultReason.mcoDeviceSecureChannelEstablishmentFailed);
            }
            if (check.Authentication.AdminResponse != CredentialAuthenticationResponse.eapSuccess)
            {
                return new McoResponseResult(McoResultCode.RESULT_OBJ_NO_ACCESS, McoResultReason.mcoDeviceCredentialAuthFailed);
            }
            return new McoResponseResult(McoResultCode.Success, McoResultReason.REASON_UNKNOWN);
        }

        private static object Read(XElement device, XElement element, ValueType valueType)
        {
            string credential = (string)element.Attribute("credential");
            if (credential != null && credential != CredentialCheck.SnmpV3)
            {
                return McoValues.Parse((string)Credentials(device).Attribute(credential) ?? string.Empty, valueType);
            }
            return McoValues.Read(element, valueType);
        }

        private static void Write(XElement device, XElement element, Mco requested)
        {
            string credential = (string)element.Attribute("credential");
            if (credential == null)
            {
                McoValues.Write(element, requested.Value);
                return;
            }

            XElement credentials = Credentials(device);
            if (credential != CredentialCheck.SnmpV3)
            {
                credentials.SetAttributeValue(credential, McoValues.Format(requested.Value));
                return;
            }

            McoValues.Write(element, requested.Value);
            if (string.Equals(McoValues.Format(requested.Value), "false", StringComparison.OrdinalIgnoreCase))
            {
                foreach (string attribute in CredentialCheck.SnmpV3Attributes.Values)
                {
                    credentials.SetAttributeValue(attribute, null);
                }
            }
            foreach (KeyValuePair<string, object> parameter in requested.Parameters)
            {
                string attribute;
                if (CredentialCheck.SnmpV3Attributes.TryGetValue(parameter.Key, out attribute))
                {
                    credentials.SetAttributeValue(attribute, McoValues.Format(parameter.Value));
                }
            }
        }

        private static XElement Credentials(XElement device)
        {
            XElement credentials = device.Element("credentials");
            if (credentials == null)
            {
                credentials = new XElement("credentials");
                device.AddFirst(credentials);
            }
            return credentials;
        }

        private static DeviceAuthenticationResponse AllCredentials(CredentialAuthenticationResponse value)
        {
            return new DeviceAuthenticationResponse
            {
                AdminConnectionResponse = value,
                AdminResponse = value,
                SnmpV1ReadResponse = value,
                SnmpV1ReadWriteReadResponse = value,
                SnmpV1ReadWriteWriteResponse = value,
                SnmpV3Response = value,
                PingResponse = value
            };
        }

        internal static T ParseEnum<T>(string text) where T : struct
        {
            T value;
            if (!Enum.TryParse(text, true, out value))
            {
                throw new EapException("\"" + text + "\" is not a " + typeof(T).Name + " in the device file.");
            }
            return value;
        }
    }
}
