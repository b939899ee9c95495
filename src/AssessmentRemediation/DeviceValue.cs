// The callers read the one device-value status under these names.
global using DeviceValueStatusType = AssessmentRemediation.DeviceValue.DeviceValueStatus;
global using DeviceValueStatus = AssessmentRemediation.DeviceValue.DeviceValueStatus;
global using AttributeStatus = AssessmentRemediation.DeviceValue.DeviceValueStatus;
global using ValueStatus = AssessmentRemediation.DeviceValue.DeviceValueStatus;
using System;
using Common;
using DataObjects;
using McoTranslation.Message;

namespace AssessmentRemediation
{
    public class DeviceValue
    {
        /// <summary>
        /// Success and its four aliases share the value 0, so a status set as DeviceValueFound,
        /// ValidValue, SUPPORTED or Valid compares equal to Success everywhere, including in
        /// GetReasonId. The three failure members follow as 1, 2 and 3. Because several names share
        /// 0, which of them ToString returns for that value is not defined by .NET.
        /// </summary>
        public enum DeviceValueStatus
        {
            Success,
            DeviceValueFound = Success,
            ValidValue = Success,
            SUPPORTED = Success,
            Valid = Success,
            FailureDeviceCommunicationError,
            FailureValueError,
            FailureValueNotPresent
        }

        internal ItemId DeviceItemId { get; set; }

        /// <summary>
        /// GetReasonId reads this first; Result and Reason only matter when it is neither Success
        /// nor FailureValueError.
        /// </summary>
        internal DeviceValueStatusType ValueStatus { get; set; }

        /// <summary>
        /// Consulted only when ValueStatus is a failure other than FailureValueError.
        /// </summary>
        internal McoResultCode Result { get; set; } 

        /// <summary>
        /// Consulted only when Result is RESULT_OBJ_WRONG_VALUE or RESULT_UNKNOWN, through
        /// MapResultReasonToReasonID.
        /// </summary>
        internal McoResultReason Reason { get; set; }

        internal LabelValue Value { get; set; }

        /// <summary>
        /// Turns the status, result code and result reason into one ReasonId in three tiers: status
        /// first, then Result, then Reason. Example: status FailureDeviceCommunicationError with
        /// Result RESULT_OBJ_NO_ACCESS gives SNMPv1NoAccess. The same status with RESULT_UNKNOWN
        /// and Reason REASON_HOST_DNS falls through to MapResultReasonToReasonID and gives HostDns.
        /// </summary>
        internal ReasonId GetReasonId()
        {
            // Unknown survives only when the status is Success (or an alias of it), since both
            // branches below skip that case.
            var reason = ReasonId.Unknown;
            // Checked before Result, so a value error always yields CannotFetchTheValue whatever
            // result code the device returned.
            if (ValueStatus == DeviceValueStatusType.FailureValueError)
            {
                reason = ReasonId.CannotFetchTheValue;
            }
            else if (ValueStatus != DeviceValueStatusType.Success)
            {
                switch (Result)
                {
                    case McoResultCode.RESULT_OBJ_NOT_EXIST:
                        reason = ReasonId.CannotFetchTheValue;
                        break;
                    case McoResultCode.RESULT_OBJ_NO_ACCESS:
                        reason = ReasonId.SNMPv1NoAccess;
                        break;

                    // Both a read-only object and a type mismatch are reported as a failed set on
                    // the device.
                    case McoResultCode.RESULT_OBJ_NOT_WRITABLE:
                    case McoResultCode.RESULT_OBJ_WRONG_TYPE:
                        reason = ReasonId.UnableToSetTheValueOnTheDevice;
                        break;

                    // RESULT_OBJ_WRONG_VALUE and RESULT_UNKNOWN carry no reason of their own, so
                    // the finer detail comes from Reason.
                    case McoResultCode.RESULT_OBJ_WRONG_VALUE:
                        reason = MapResultReasonToReasonID();
                        break;

                    case McoResultCode.RESULT_UNKNOWN:
                        reason = MapResultReasonToReasonID();
                        break;

                    // An unlisted result code is logged at debug level and gives Unestablished.
                    // This keeps it apart from Unknown, which here marks a successful value.
                    default:
                        LocksmithLog.ServiceLogger.Debug("DeviceValue.GetReasonId no match for ConfigItemResultCode   " + Result.ToString());
                        reason = ReasonId.Unestablished;
                        break;
                }
            }
            return reason;
        }

        /// <summary>
        /// A direct lookup from result reason to ReasonId, mostly one to one. REASON_NO_TRANSLATION
        /// shares CannotFetchTheValue with the FailureValueError status. Two invalid-file reasons
        /// share InvalidFileOrPostingIsNull. Any reason not listed is logged and gives
        /// Unestablished, the same as an unlisted result code in GetReasonId.
        /// </summary>
        private ReasonId MapResultReasonToReasonID()
        {
            switch (Reason)
            {
                case McoResultReason.REASON_CMD_FAILED:
                    return ReasonId.DeviceDidNotRespondToCommand;

                case McoResultReason.REASON_INVALID_TYPE:
                    return ReasonId.IpDeviceInvalidType;

                case McoResultReason.REASON_INVALID_VALUE:
                    return ReasonId.IpDeviceInvalidValue;

                case McoResultReason.REASON_INVALID_XREF:
                    return ReasonId.BadHttpCode;

                case McoResultReason.REASON_NO_XREF:
                    return ReasonId.NoXreference;

                case McoResultReason.REASON_XLATE_REQUIRED:
                    return ReasonId.TranslationRequired;

                case McoResultReason.REASON_XML_CMD_DUP:
                    return ReasonId.IpDeviceDupXmlCmd;

                case McoResultReason.REASON_XML_PART_DUP:
                    return ReasonId.IpDeviceXmlPartDup;

                case McoResultReason.REASON_XML_PATH_INVALID:
                    return ReasonId.XmlPathInvalid;

                // Gives the same ReasonId as a FailureValueError status, so callers cannot tell
                // the two apart.
                case McoResultReason.REASON_NO_TRANSLATION:
                    return ReasonId.CannotFetchTheValue;

                case McoResultReason.REASON_PREP_CMD_FAILED:
                    return ReasonId.XmlDocPrepFailed;

                case McoResultReason.REASON_XML_ELEM_DUP:
                    return ReasonId.XmlElementDup;

                case McoResultReason.REASON_EWS_FAILURE:
                    return ReasonId.HTTPCommFailure;

                case McoResultReason.REASON_EWS_NOT_ENABLED:
                    return ReasonId.EWSIsNotEnabled;

                case McoResultReason.REASON_INVALID_DATA:
                    return ReasonId.BadXmlData;

                case McoResultReason.REASON_PJL_FAILURE:
                    return ReasonId.PJLCommFailure;

                case McoResultReason.REASON_NULLCOMMREQUEST:
                    return ReasonId.ProtocolNotAvailable;

                case McoResultReason.REASON_PROTOCOL_UNREACHABLE:
                    return ReasonId.ProtocolUnreachable;

                case McoResultReason.REASON_INVALID_PASSWORD:
                    return ReasonId.InvalidPassword;

                case McoResultReason.REASON_INVALID_FILE:
                    return ReasonId.InvalidFile;

                case McoResultReason.REASON_UNKNOWN: // code:0
                    return ReasonId.IpDeviceReasonUnkNown;

                case McoResultReason.REASON_NETWORKING_DEVICE_NOT_CONFIGURED: // code:32
                    return ReasonId.NetworkDeviceNotConfigured;

                case McoResultReason.REASON_LEAN_OPERATING_CONFIG_NOT_SUPPORTED:// code:33
                    return ReasonId.LeanOperatingConfigNotSupported;

                case McoResultReason.REASON_PASSWORD_SUPPORT_DISABLED:// code:34
                    return ReasonId.PasswordSupportDisabled;

                case McoResultReason.REASON_INVALID_PASSWORD_AND_PASSWORD_SUPPORT_DISABLED:// code:35
                    return ReasonId.InvalidPasswordAndPasswordSupportDisabled;

                case McoResultReason.REASON_INVALID_PASSWORD_AND_POSTING_IS_NULL:// code: 36
                    return ReasonId.InvalidPasswordAndPostingIsNull;

                case McoResultReason.REASON_INVALID_FILE_AND_POSTING_IS_NULL:// code: 37
                    return ReasonId.InvalidFileAndPostingIsNull;

                case McoResultReason.REASON_CONSECUTIVE_FILE_POST_DENIED:// code:55
                    return ReasonId.ConsecutiveFilePostDenied;

                case McoResultReason.REASON_MAX_TRIES_REACHED:// code: 56
                    return ReasonId.MaxTriesReached;

                case McoResultReason.REASON_PASSWORD_CORRECT_BUT_LOOK_DELAY_NOT_ELAPSED:// code: 39
                    return ReasonId.PasswordCorrectButLockDelayNotElapsed;

                case McoResultReason.REASON_MAX_OBJECT_RETRY_COUNT_EXCEEDED:// code: 40
                    return ReasonId.MaxObjectRetryCountExceeded;

                // Scripting-enabled and posting-null invalid-file reasons are reported
                // identically.
                case McoResultReason.REASON_INVALID_FILE_AND_SCRIPTING_IS_ENABLED:
                case McoResultReason.REASON_INVALID_FILE_OR_POSTING_IS_NULL: // code:41
                    return ReasonId.InvalidFileOrPostingIsNull;

                case McoResultReason.REASON_OPEN_SOCKET_FAILURE: // code: 43
                    return ReasonId.OpenSocketFailure;

                case McoResultReason.REASON_INVALID_FILE_AND_PASSWORD_CORRECT_BUT_LOOK_DELAY_NOT_ELAPSED: // code:42
                    return ReasonId.InvalidFileAndPasswordCorrectButLockDelayNotElapsed;

                case McoResultReason.REASON_INVALID_FILE_OR_INVALID_PASSWORD_OR_POSTING_IS_NULL: // code:52
                    return ReasonId.InvalidFileOrInvalidPasswordOrPostingIsNull;

                case McoResultReason.REASON_HOST_DNS: // code:29
                    return ReasonId.HostDns;

                case McoResultReason.REASON_XCP_UNREACHABLE:// code:48
                    return ReasonId.XcpUnreachable;

                case McoResultReason.REASON_CONNECT_REFUSED:// code: 45
                    return ReasonId.ConnectRefused;

                case McoResultReason.REASON_STATE_MISMATCH:// code: 58
                    return ReasonId.StateMismatch;

                case McoResultReason.REASON_NOT_SUPPORTED: // code:57
                    return ReasonId.GenericNotSupportedMessage;

                case McoResultReason.REASON_FIRMWARE_GENERIC_FAILURE: // code:61
                    return ReasonId.FirmwareGenericFailureUploadFailed;

                case McoResultReason.REASON_INVALID_DIRECTORY_PATH: // code:60
                    return ReasonId.ResolvedDirectoryInvalid;

                // Mirrors the default in GetReasonId: log the unmatched reason and return
                // Unestablished.
                default:
                    LocksmithLog.ServiceLogger.Debug("DeviceValue.MapResultReasonToReasonID no match for ConfigItemResultReason   " + Reason.ToString());
                    return ReasonId.Unestablished;
            }
        }
    }



    /// <summary>
    /// Builds values from the stored device record rather than from the device itself.
    /// </summary>
    public class DeviceValueManager
    {
        /// <summary>
        /// Picks the device field by an exact, case-sensitive match on identity.Name. For example,
        /// "DVHostname" yields a String256 value holding dev.HostName, while "dvhostname" matches
        /// nothing. An unmatched name returns a LabelValue with Content set but no value type or
        /// value.
        /// </summary>
        internal LabelValue GetDeviceDbValue(ItemId identity, Device dev)
        {
            var dbValue = new LabelValue();
            // Set before the name checks, so even an unmatched name returns a value marked as
            // Content.
            dbValue.ValueContents = ValueContentsType.Content;
            if (identity.Name.Equals("DVIpAddress"))
            {
                dbValue.ValueType = ValueTypeType.StringIpAddress;
                dbValue.SetValue(dev.IPAddress);
            }
            else if (identity.Name.Equals("DVHostname"))
            {
                dbValue.ValueType = ValueTypeType.String256;
                dbValue.SetValue(dev.HostName);
            }
            else if (identity.Name.Equals("DVThumbprintDb"))
            {
                dbValue.ValueType = ValueTypeType.String;
                dbValue.SetValue(dev.IdentityCertThumbprint);
            }
            return dbValue;
        }
    }
}
