// Stand-in for the device-communication platform: why one MCO in a device's answer has its
// result. Where the callers name a reason's number, the member has that number.
namespace McoTranslation.Message
{
    public enum McoResultReason
    {
        REASON_UNKNOWN = 0,
        Unknown = REASON_UNKNOWN,

        REASON_CMD_FAILED = 1,
        REASON_INVALID_TYPE = 2,
        REASON_INVALID_VALUE = 3,
        REASON_INVALID_XREF = 4,
        REASON_NO_XREF = 5,
        REASON_XLATE_REQUIRED = 6,
        REASON_XML_CMD_DUP = 7,
        REASON_XML_PART_DUP = 8,
        REASON_XML_PATH_INVALID = 9,
        REASON_NO_TRANSLATION = 10,
        REASON_PREP_CMD_FAILED = 11,
        REASON_XML_ELEM_DUP = 12,
        REASON_EWS_FAILURE = 13,
        REASON_EWS_NOT_ENABLED = 14,
        REASON_INVALID_DATA = 15,
        REASON_PJL_FAILURE = 16,
        REASON_NULLCOMMREQUEST = 17,
        REASON_PROTOCOL_UNREACHABLE = 18,
        REASON_INVALID_PASSWORD = 19,
        REASON_INVALID_FILE = 20,

        // 21, 27 and 28 mean the device holds no value for the setting.
        ValueNotPresent = 21,
        NotFound = 27,

        REASON_HOST_DNS = 29,
        REASON_NETWORKING_DEVICE_NOT_CONFIGURED = 32,
        REASON_LEAN_OPERATING_CONFIG_NOT_SUPPORTED = 33,
        REASON_PASSWORD_SUPPORT_DISABLED = 34,
        REASON_INVALID_PASSWORD_AND_PASSWORD_SUPPORT_DISABLED = 35,
        REASON_INVALID_PASSWORD_AND_POSTING_IS_NULL = 36,
        REASON_INVALID_FILE_AND_POSTING_IS_NULL = 37,
        REASON_INVALID_FILE_AND_SCRIPTING_IS_ENABLED = 38,
        REASON_PASSWORD_CORRECT_BUT_LOOK_DELAY_NOT_ELAPSED = 39,
        REASON_MAX_OBJECT_RETRY_COUNT_EXCEEDED = 40,
        REASON_INVALID_FILE_OR_POSTING_IS_NULL = 41,
        REASON_INVALID_FILE_AND_PASSWORD_CORRECT_BUT_LOOK_DELAY_NOT_ELAPSED = 42,
        REASON_OPEN_SOCKET_FAILURE = 43,
        REASON_CONNECT_REFUSED = 45,
        REASON_XCP_UNREACHABLE = 48,
        REASON_INVALID_FILE_OR_INVALID_PASSWORD_OR_POSTING_IS_NULL = 52,
        REASON_CONSECUTIVE_FILE_POST_DENIED = 55,
        REASON_MAX_TRIES_REACHED = 56,
        REASON_NOT_SUPPORTED = 57,
        REASON_STATE_MISMATCH = 58,
        REASON_INVALID_DIRECTORY_PATH = 60,
        REASON_FIRMWARE_GENERIC_FAILURE = 61,

        mcoDeviceCredentialAuthFailed = 62,
        mcoDeviceSecureChannelEstablishmentFailed = 63,
        InvalidSignatureFromDevice = 64,
        Attribute_Not_Expected = 65
    }
}
